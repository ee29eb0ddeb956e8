using System;
using System.Collections.Generic;
using UnityEngine;

public class ComboManager : MonoBehaviour
{
    /// <summary>
    /// Simple static singleton access property.
    /// </summary>
    public static ComboManager instance;

    /// <summary>
    /// Score the player has over the entire game.
    /// </summary>
    public int score = 0;

    /// <summary>
    /// Animator for the onscreen combo/score graphics.
    /// </summary>
    public Animator ComboAnimator;

    /// <summary>
    /// Label displaying the combo multiplier.
    /// </summary>
    public UILabel LabelComboMultiplier;
    
    /// <summary>
    /// Label displaying the combo phrase.
    /// </summary>
    public UILabel LabelComboPhrase;

    
    static readonly bool SHOW_TRACES = true;
    static float TIME_BETWEEN_HITS_FOR_COMBO = 2.0f;
    static float DAMAGE_RESTORED_PER_ENEMY_KILLED = 0.3f;
    static string ANIMATION_KEY_BUILDING_COMBO = "IsBuildingCombo";

    // COMBO MANAGER VARIABLES
    float mTimeUntilComboOver;
    int mEnemiesKilledInCombo;

    // COMBO MANAGER RESOURCES
    List<string> mPhraseOptions;



    // COMBO MANAGER STATUS

    // isShowingCombo    set once the combo start sound has played
    bool mIsShowingCombo;

    // freezeComboUpdates   when combo text & score are showing, making the combo immutable
    bool mFreezeComboUpdates;



    void Start()
    {
        instance = this;

        // timer - total time until end of combo
        mTimeUntilComboOver = -1;

        // combo status
        mIsShowingCombo = false;
        mFreezeComboUpdates = false;
    }

    void Update()
    {
        // if Hitting Combo For Time, update it
        if (mTimeUntilComboOver > -1)
        {
            mTimeUntilComboOver -= Time.deltaTime;

            // ComboOver sets the timer to -1, which stops the countdown until the next kill.
            if (mTimeUntilComboOver < 0)
                ComboOver();
        }
    }

    /// <summary>
    /// Each kill inside the combo window multiplies its points by its position in the combo. For
    /// 100 points, the kills give 100, 200, 300 and so on.
    /// </summary>
    public void UpdateScore(int _points)
    {
        // Increment Enemies Killed
        mEnemiesKilledInCombo++;
        int finalMultiplier = mEnemiesKilledInCombo;

        // Increment Score
        score += _points * finalMultiplier;

        // display
        mTimeUntilComboOver = TIME_BETWEEN_HITS_FOR_COMBO;
        // Every kill resets the 2 s window, so the combo lasts until no kill happens for 2 s.
        UIManager.instance.DisplayScore(score);

        // if not first kill of this combo sequence
        if (mEnemiesKilledInCombo > 1 && !GameManager.instance.gameOver)
        {
            // repair bonus
            float repairAmount = mEnemiesKilledInCombo * DAMAGE_RESTORED_PER_ENEMY_KILLED;
            GameManager.instance.updateHealth(repairAmount);

            // update ui
            LabelComboMultiplier.text = mEnemiesKilledInCombo + "X";

            // sound effect
            float volume = 0.7f + mEnemiesKilledInCombo * .01f;
            // Pitch rises 0.05 per kill and is capped at 0.6 from the 6th kill onwards. Volume
            // keeps rising by 0.01 per kill without a cap.
            float pitch = Mathf.Min(0.6f, 0.3f + mEnemiesKilledInCombo * .05f);
            SoundController.playSoundID(SoundMap.SoundID.ComboIncrease, pitch, -1, volume);

            // if already displaying combo, continue on, otherwise start the display and sound
            if (mIsShowingCombo)
            {
                // do little pop on the total
                LabelComboMultiplier.transform.localScale = new Vector3(2, 2, 1);
                iTween.ScaleTo(LabelComboMultiplier.gameObject, iTween.Hash(
                        "scale", new Vector3(1, 1, 1),
                        "time", 0.5f,
                        "islocal", true,
                        "easetype", iTween.EaseType.easeOutQuad
                ));
            } else
            {
                // Sound effect
                SoundController.playSoundID(SoundMap.SoundID.ComboStart);
                mIsShowingCombo = true;
            }

            // show animation
            ComboAnimator.SetBool(ANIMATION_KEY_BUILDING_COMBO, true);
        }
    }

    void ComboOver()
    {
        devTrace("ComboManager.ComboOver()");

        // total and do combo complete sound - if points were gained
        if (mEnemiesKilledInCombo > 1)
        {
            SoundController.playSoundIDWithDelay(0.5f, SoundMap.SoundID.ComboComplete);
        }

        // get phrase
        if (mPhraseOptions == null)
            mPhraseOptions = new List<string>();

        // The phrase list is refilled only once it is empty, so phrases do not repeat until all
        // four have been shown.
        if (mPhraseOptions.Count == 0)
        {
            // populate phrase options
            mPhraseOptions.Add("THIS ONE'S FOR DAISY!");
            mPhraseOptions.Add("IT'S PERSONAL...");
            mPhraseOptions.Add("HOOD ORNAMENTS!");
            mPhraseOptions.Add("CAR'S NOT FOR SALE");            
        }

        // Phrases appear only for combos of 6 or more kills.
        if (mEnemiesKilledInCombo >= 6)
        {
            // The int range leaves out its max, so the index stays below Count.
            int phraseIndex = UnityEngine.Random.Range(0, mPhraseOptions.Count);
            LabelComboPhrase.text = mPhraseOptions[phraseIndex];

            // remove phrase from list
            mPhraseOptions.RemoveAt(phraseIndex);
        }
        else
            LabelComboPhrase.text = string.Empty;

        // hide combo indicator
        ComboAnimator.SetBool(ANIMATION_KEY_BUILDING_COMBO, false);

        // The combo length is reported through the web page's JavaScript, including 0 and 1 kill
        // combos.
        Application.ExternalCall("kongregate.stats.submit", "HighestCombo", mEnemiesKilledInCombo);


        // clear for next time
        mEnemiesKilledInCombo = 0;

        // no time is counting until the next combo is in effect
        mTimeUntilComboOver = -1;
        mFreezeComboUpdates = true;
    }

    /// <summary>
    /// Event triggered by animation complete from within the ComboIndicator animator.
    /// </summary>
    public void OnComboAnimationComplete()
    {
        devTrace("ComboManager.OnComboAnimationComplete()");

        // mark end of total combo
        mIsShowingCombo = false;
        mFreezeComboUpdates = false;
    }

    static void devTrace(string _stringToTrace)
    {
        if (SHOW_TRACES)
            Debug.Log(_stringToTrace);
    }
}
