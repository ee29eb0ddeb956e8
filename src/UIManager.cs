/*
 * Drives the HUD: the score label, a three-layer health bar and the wave progress fill. Update
 * fills the progress bar from WaveManager.instance counters and, after a delay, eases the health
 * layers toward the target set by UpdateDamage. DisplayScore starts an iTween value tween that
 * calls OnUpdateScore on each step to count the label toward the new score.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIManager : MonoBehaviour {
	public static UIManager instance;

	public UILabel scoreLabel;
    public UITexture dmgSprite;
    public UITexture dmgSprite_damageTaken;
    public UITexture dmgSprite_damageRestored;
    public UITexture multiplierFillSprite;
    public UITexture multiplierBackgroundFillSprite;
    public UILabel multiplerLabel;
       	
    public List<GameObject> SUVs;

    /// <summary>
    /// These fractions feed dmgSprite (blue), dmgSprite_damageRestored (pink) and
    /// dmgSprite_damageTaken (white). All three start full at 1 and settle on
    /// mDamagePercent_target; a start time of -1 means no easing is pending.
    /// </summary>
    private float mDamagePercent_current_white = 1f;
    private float mDamagePercent_current_pink = 1f;
    private float mDamagePercent_current_blue = 1f;
    private float mDamagePercent_target = 1f;

    private float mTimeToResolveDamageBar_duration = 0.25f; // In seconds.
    private float mTimeToResolveDamageBar_delay = 0.5f; // In seconds.
    
    public float timerInstructions = 3;
    private float timer = 0.0f;

    private int mScoreStart = 0;
    private int mScoreCurrent = 0;
    private int mScoreTarget = 0;

    private float mTimeToResolveDamageBar_start = -1;

    public bool mPreventWaveFillUpdates = false;
	// Use this for initialization
	void Start () {
		instance = this;
        timer = timerInstructions;
        mPreventWaveFillUpdates = false;
	}
	
	void Update () {
        // This is skipped before the first wave, because currentWave - 1 indexes the wave in play.
        if ( WaveManager.instance.currentWave != 0 && mPreventWaveFillUpdates == false ) {
            // The fill is the share of totalEnemies counted neither in enemyCounter nor in the
            // wave's unspawned counts, which SpawnWave lowers as it spawns. For example, 20 total
            // with 5 counted and 5 unspawned gives (20 - 10) / 20 = 0.5.
            multiplierFillSprite.fillAmount = 
                (float)(
                    WaveManager.instance.totalEnemies - 
                    (WaveManager.instance.enemyCounter + 
                     WaveManager.instance.waves[WaveManager.instance.currentWave - 1].numOfMelee + 
                     WaveManager.instance.waves[WaveManager.instance.currentWave - 1].numOfRange +
                     WaveManager.instance.waves[WaveManager.instance.currentWave - 1].numOfShotgun +
                     WaveManager.instance.waves[WaveManager.instance.currentWave - 1].numOfSUV) 
                     ) / WaveManager.instance.totalEnemies;
            multiplierBackgroundFillSprite.fillAmount = 1 - multiplierFillSprite.fillAmount;
        }

        timer -= Time.deltaTime;

        if ( mTimeToResolveDamageBar_start > -1 && Time.time > mTimeToResolveDamageBar_start ) {
            // Each frame moves every layer by this fraction of its remaining gap, so the motion
            // compounds. For example, with pink at 1, a target of 0.6 and 0.1 s into the 0.25 s
            // run, pink becomes 1 - 0.4 * 0.4 = 0.84.
            float mTimeToResolveDamageBar_percent = (Time.time - mTimeToResolveDamageBar_start) / mTimeToResolveDamageBar_duration;
            // Once the duration has elapsed, all layers snap to the target and the start time goes
            // back to -1, which stops further easing.
            if ( mTimeToResolveDamageBar_percent >= 1.0f ) {
                mTimeToResolveDamageBar_percent = 1;
                mTimeToResolveDamageBar_start = -1;
                mDamagePercent_current_blue = mDamagePercent_target;
                mDamagePercent_current_pink = mDamagePercent_target;
                mDamagePercent_current_white = mDamagePercent_target;
            } else {
                mDamagePercent_current_blue = mDamagePercent_current_blue + ((mDamagePercent_target - mDamagePercent_current_blue) * mTimeToResolveDamageBar_percent);
                mDamagePercent_current_pink = mDamagePercent_current_pink + ((mDamagePercent_target - mDamagePercent_current_pink) * mTimeToResolveDamageBar_percent);
                mDamagePercent_current_white = mDamagePercent_current_white + ((mDamagePercent_target - mDamagePercent_current_white) * mTimeToResolveDamageBar_percent);
            }
            
            dmgSprite.fillAmount = mDamagePercent_current_blue;
            dmgSprite_damageRestored.fillAmount = mDamagePercent_current_pink;
            dmgSprite_damageTaken.fillAmount = mDamagePercent_current_white;
        }
    }
    public void DisplayScore(int _points) {
        // Counting starts from the value on display, so a call made mid-count carries on from
        // there.
        mScoreStart = mScoreCurrent;
        mScoreTarget = _points;
        iTween.ValueTo(gameObject, iTween.Hash(
            "from", 0f,
            "to", 1f,
            "time", 1.5f,
            "onupdatetarget", gameObject,
            "onupdate", "OnUpdateScore",
            "ignoretimescale", true));

        scoreLabel.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        iTween.ScaleTo(scoreLabel.gameObject, iTween.Hash( "scale", new Vector3(1.0f, 1.0f, 1.0f), "time", 0.25f, "easetype", iTween.EaseType.easeOutQuad));
    }
    void OnUpdateScore(float _percent) {
        // For example, a start of 100, a target of 200 and a step of 0.5 give 150.
        mScoreCurrent = Mathf.RoundToInt(mScoreStart + (mScoreTarget - mScoreStart) * _percent);
        scoreLabel.text = mScoreCurrent.ToString();
        if ( _percent == 1 ) {
            mScoreStart = mScoreTarget;
        }
    }
    public void UpdateDamage(float _health, bool _animateUp = false) {
        // For example, 30 health out of a maxHealth of 100 gives 0.3.
        mDamagePercent_target = _health / GameManager.instance.maxHealth;

        // On a drop, blue and white jump to the new level at once, and pink stays behind until it
        // eases down after the 0.5 s delay.
        if ( mDamagePercent_target < mDamagePercent_current_blue ) {
            mTimeToResolveDamageBar_start = Time.time + mTimeToResolveDamageBar_delay;
            mDamagePercent_current_blue = mDamagePercent_target;
            mDamagePercent_current_white = mDamagePercent_target;
        } else if ( mDamagePercent_target > mDamagePercent_current_blue ) {
            // On a rise, white jumps at once. With _animateUp, blue and pink ease up after the
            // delay; otherwise blue jumps too, and all three sprites are reset to unit scale and
            // tweened to 0.8 x 0.8 locally.
            mTimeToResolveDamageBar_start = Time.time + mTimeToResolveDamageBar_delay;
            mDamagePercent_current_white = mDamagePercent_target;
            if ( _animateUp == false ) {
                mDamagePercent_current_blue = mDamagePercent_target;
                dmgSprite.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
                dmgSprite_damageRestored.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
                dmgSprite_damageTaken.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
                iTween.ScaleTo(dmgSprite.gameObject, iTween.Hash( "scale", new Vector3(0.8f, 0.8f, 1.0f), "time", 0.25f, "islocal", true));
                iTween.ScaleTo(dmgSprite_damageRestored.gameObject, iTween.Hash("scale", new Vector3(0.8f, 0.8f, 1.0f), "time", 0.25f, "islocal", true));
                iTween.ScaleTo(dmgSprite_damageTaken.gameObject, iTween.Hash("scale", new Vector3(0.8f, 0.8f, 1.0f), "time", 0.25f, "islocal", true));
            }
        }
        // The new values are pushed now, so any jumps show in this frame rather than after the
        // delay.
        dmgSprite.fillAmount = mDamagePercent_current_blue;
        dmgSprite_damageRestored.fillAmount = mDamagePercent_current_pink;
        dmgSprite_damageTaken.fillAmount = mDamagePercent_current_white;
    }
}
