/*
 * Runs the in-game HUD and the end-of-game summary: the audio toggle, the pause and quit
 * confirmation, the wave-complete animation and the stat count-up. Steps are chained through
 * iTween completion callbacks. One chain runs hideQuitConfirm, then OnHideQuitConfirmComplete,
 * then a stored action. Another runs the wave message, its fade, OnCompleteWaveCompleteMessage and
 * finally the next wave. Several tweens ignore time scale because the quit confirmation sets
 * Time.timeScale to 0. The static entry points go through Instance and do nothing when it is null.
 */
using System;
using UnityEngine;

public class UISummaryManager : MonoBehaviour
{
	public static UISummaryManager Instance;
	
	public Animator UIAnimator;
	
	public GameObject mQuitConfirmWindow;
	
	public UILabel mSummaryStats_score;
	public UILabel mSummaryStats_wave;
	public UILabel mSummaryStats_thugs;
	public UILabel mSummaryStats_shotgunners;
	public UILabel mSummaryStats_snipers;
	public UILabel mSummaryStats_trucks;
	
	public GameObject mWaveComplete;
	public GameObject mWaveFillEmpty;
	public GameObject mWaveFillFull;
	public UILabel mWaveNumber;
	
	public GameObject mCameraListener;
	private SummaryStats mGamePlayStats;
	public GameObject mButtonAudioOnOff;
	public Sprite mSpriteAudioOn;
	public Sprite mSpriteAudioOnRoll;
	public Sprite mSpriteAudioOff;
	public Sprite mSpriteAudioOffRoll;
	public bool mIsAudioOn;
	/// <summary>
	/// Runs once after the confirmation window finishes hiding; Yes sets it to OnAbortGame and No
	/// clears it.
	/// </summary>
	private Action mFunctionToCallWhenFinishedWithQuitConfirm;
	private bool mGameAborted;
	private float mTimeStartedPlayingGame;
	/// <summary>
	/// -1 means "not captured". It starts at 1.0, so the first confirmation skips capturing and
	/// later restores 1.0. After each restore it is reset to -1, so the next confirmation captures
	/// the live time scale.
	/// </summary>
	private float mTimeScaleWhenConfirmQuit = 1.0f;
	private bool mPauseButtonEnabled;
	public bool mQuitConfirmDisplayed;
	
	private static readonly bool SHOW_TRACES = true;
	
	private static readonly string ANIMATOR_PROP_IS_PLAYING_GAME = "PlayingGame";
	private static readonly string ANIMATOR_PROP_HAS_PLAYED_INTRO = "HasPlayedIntro";
	
	private static readonly Vector3 POS_QUIT_CONFIRM_OFF = new Vector3(0.0f, -550.0f, 0.0f);
	private static readonly Vector3 POS_QUIT_CONFIRM_ON = new Vector3(0.0f, 0.0f, 0.0f);

	/// <summary>
	/// Static, so it survives a level reload. The first Awake passes false to the animator and
	/// every later one passes true.
	/// </summary>
	public static bool HAS_PLAYED_INTRO = false;
	
	private void Awake()
	{
		Instance = this;
		
		if (mQuitConfirmWindow != null)
		{
			mQuitConfirmWindow.SetActive(false);
		}
		
		UIAnimator.SetBool(ANIMATOR_PROP_IS_PLAYING_GAME, true);
		
		UIAnimator.SetBool(ANIMATOR_PROP_HAS_PLAYED_INTRO, HAS_PLAYED_INTRO);
		HAS_PLAYED_INTRO = true;
		
		mIsAudioOn = true;
		mWaveComplete.SetActive(false);
		mGameAborted = false;
		mPauseButtonEnabled = false;
	}
	
	private void Start()
	{
		// Worked trace with effects muted: mIsAudioOn becomes true, the flip unmutes, and
		// OnSoundClicked(false) mutes again and sets music to match. The mute state ends where it
		// began, music is forced to follow effects, and the sprites are refreshed without a click
		// sound.
		mIsAudioOn = SoundController.IsMuteSfx;
		SoundController.IsMuteSfx = !SoundController.IsMuteSfx;
		OnSoundClicked(false);
		
		AnalyticsManager.TrackScreen(ScreenID.Game);
		
		mTimeStartedPlayingGame = Time.realtimeSinceStartup;
	}
	
	/// <summary>
	/// Static entry point; it does nothing when no instance exists.
	/// </summary>
	public static void DisplaySummary(SummaryStats _gamePlayStats)
	{
		if (Instance != null)
		{
			Instance.displaySummary(_gamePlayStats);
		}
	}
	
	private void displaySummary(SummaryStats _gamePlayStats)
	{
		SoundController.playSoundID(SoundMap.SoundID.GameOverPanelUp);
		mGamePlayStats = _gamePlayStats;
		
		UIAnimator.SetBool(ANIMATOR_PROP_IS_PLAYING_GAME, false);
		
		// Labels start at zero so StartSummaryStatsCounting can count them up.
		mSummaryStats_score.text = "0";
		mSummaryStats_wave.text = "0";
		mSummaryStats_thugs.text = "0";
		mSummaryStats_snipers.text = "0";
		mSummaryStats_trucks.text = "0";
		mSummaryStats_shotgunners.text = "0";
		
		AnalyticsManager.TrackScreen(ScreenID.Summary);
		
		if (mGameAborted)
		{
			AnalyticsManager.TrackEvent(EventID.Nav_Game_Aborted);
		}
		else
		{
			AnalyticsManager.TrackEvent(EventID.Nav_Game_Complete);
		}
		
		// Elapsed real time in seconds is divided by 60 and rounded; for example, 200 s gives 3.
		int secondsBetween = Mathf.RoundToInt((Time.realtimeSinceStartup - mTimeStartedPlayingGame) / 60);
		AnalyticsManager.TrackEvent(EventID.Game_Duration, secondsBetween);
		
		AnalyticsManager.TrackEvent(EventID.Game_Wave_Failed, _gamePlayStats.mStatWave );
	}
	
	/// <summary>
	/// Tweens from 0 to 1 over one second, ignoring time scale, and calls OnSummaryStatsUpdate on
	/// each update.
	/// </summary>
	public void StartSummaryStatsCounting()
	{
		iTween.ValueTo(
			gameObject,
			iTween.Hash("from", 0f, "to", 1f, "time", 1f, "onupdatetarget", gameObject, "onupdate", "OnSummaryStatsUpdate", "ignoretimescale", true)
			);
	}
	
	/// <summary>
	/// Each label shows floor(stat × percent); a score of 250 at 0.5 shows 125 and the full value
	/// at 1. The snipers label shows mStatGunner and the shotgunners label shows
	/// mStatPostDeathKills.
	/// </summary>
	private void OnSummaryStatsUpdate(float _percent)
	{
		mSummaryStats_score.text = Mathf.FloorToInt(mGamePlayStats.mStatScore * _percent).ToString();
		mSummaryStats_wave.text = Mathf.FloorToInt(mGamePlayStats.mStatWave * _percent).ToString();
		mSummaryStats_thugs.text = Mathf.FloorToInt(mGamePlayStats.mStatThug * _percent).ToString();
		mSummaryStats_snipers.text = Mathf.FloorToInt(mGamePlayStats.mStatGunner * _percent).ToString();
		mSummaryStats_trucks.text = Mathf.FloorToInt(mGamePlayStats.mStatTruck * _percent).ToString();
		mSummaryStats_shotgunners.text = Mathf.FloorToInt(mGamePlayStats.mStatPostDeathKills * _percent).ToString();
	}
	
	private void OnSummaryReplayClicked()
	{
		devTrace("UISummaryManager.OnSummaryReplayClicked()");
		AnalyticsManager.TrackEvent(EventID.Nav_Summary_Replay);
		
		SoundController.playSoundID(SoundMap.SoundID.ButtonPlay);

		UIAnimator.SetBool(ANIMATOR_PROP_IS_PLAYING_GAME, true);
	}

	/// <summary>
	/// Time.timeScale and Time.fixedDeltaTime keep their values across a level load, so both are
	/// restored before reloading; 1/50 is a 0.02 s physics step.
	/// </summary>
	private void ResetGame()
	{
		devTrace("UISummaryManager.ResetGame()");
		Time.timeScale = 1.0f;
		//CHAOS-1493 change the pauseAwakeTime to the normal time
		Time.fixedDeltaTime = 1f/50f;
        Application.LoadLevel((int)GameManager.LEVELS.GAMEPLAY);
	}
	
	private void OnQuitGameClicked()
	{
		devTrace("UISummaryManager.OnQuitGameClicked()");
		
		// Stops the window from reopening while it is already shown.
		if (!mQuitConfirmDisplayed)
		{
			SoundController.playSoundID(SoundMap.SoundID.ButtonClick);
			displayQuitConfirm();
		}
	}
	
	private void displayQuitConfirm()
	{
		mQuitConfirmDisplayed = true;
		
		if (mTimeScaleWhenConfirmQuit == -1.0f)
		{
			mTimeScaleWhenConfirmQuit = Time.timeScale;
		}
		
		// Time freezes only when a window exists to unfreeze it later through
		// OnHideQuitConfirmComplete.
		if (mQuitConfirmWindow != null)
		{
			Time.timeScale = 0;
			mQuitConfirmWindow.SetActive(true);
			mQuitConfirmWindow.transform.localPosition = POS_QUIT_CONFIRM_OFF;
			iTween.MoveTo(
				mQuitConfirmWindow,
				iTween.Hash("position", POS_QUIT_CONFIRM_ON,
							"time", 0.3f,
							"islocal", true,
					"ignoretimescale", true,
					"easetype", iTween.EaseType.easeOutQuad)
				);
		}
		
	}
	
	private void hideQuitConfirm()
	{
		mQuitConfirmDisplayed = false;
		
		if (mQuitConfirmWindow != null)
		{
			// Reactivates the window at the on position so the hide tween starts from a known
			// place, even if the show tween is unfinished.
			mQuitConfirmWindow.SetActive(true);
			mQuitConfirmWindow.transform.localPosition = POS_QUIT_CONFIRM_ON;
			iTween.MoveTo(
				mQuitConfirmWindow,
				iTween.Hash("position", POS_QUIT_CONFIRM_OFF,
							"time", 0.3f,
							"islocal", true,
					"ignoretimescale", true,
					"easetype", iTween.EaseType.easeInQuad,
					"oncompletetarget", gameObject,
					"oncomplete", "OnHideQuitConfirmComplete")
				);
		}
	}
	
	/// <summary>
	/// Runs when the hide tween ends: restores the saved time scale, resets the saved value to -1,
	/// and runs the stored action once before clearing it.
	/// </summary>
	private void OnHideQuitConfirmComplete()
	{
		mQuitConfirmWindow.SetActive(false);
		Time.timeScale = mTimeScaleWhenConfirmQuit;
		mTimeScaleWhenConfirmQuit = -1.0f;
		if (mFunctionToCallWhenFinishedWithQuitConfirm != null)
		{
			mFunctionToCallWhenFinishedWithQuitConfirm();
			mFunctionToCallWhenFinishedWithQuitConfirm = null;
		}
	}
	
	private void OnConfirmQuitYes()
	{
		devTrace("UISummaryManager.OnConfirmQuitYes()");
		SoundController.playSoundID(SoundMap.SoundID.ButtonClick);
		// The abort waits until the window is gone and time is restored.
		mFunctionToCallWhenFinishedWithQuitConfirm = OnAbortGame;
		hideQuitConfirm();
	}
	private void OnConfirmQuitNo()
	{
		devTrace("UISummaryManager.OnConfirmQuitNo()");
		SoundController.playSoundID(SoundMap.SoundID.ButtonClick);
		mFunctionToCallWhenFinishedWithQuitConfirm = null;
		hideQuitConfirm();
	}
	
	private void OnAbortGame()
	{
		devTrace("UISummaryManager.OnAbortGame ()");
		// Sets mGameAborted so displaySummary sends Nav_Game_Aborted instead of Nav_Game_Complete.
		mGameAborted = true;
		GameManager.instance.updateDamage(GameManager.instance.health,GameManager.instance.car.transform);
	}
	
	public static void DisplayWaveCompleteMessage()
	{
		if (Instance != null)
		{
			Instance.displayWaveCompleteMessage();
		}
	}
	
	/// <summary>
	/// Blocks UIManager's wave fill updates until OnCompleteWaveCompleteMessage clears the flag.
	/// The text grows from near zero to 1.5 times in 0.25 s, then settles to 1.0 over 0.5 s and
	/// starts the fade.
	/// </summary>
	private void displayWaveCompleteMessage()
	{
		SoundController.playSoundID(SoundMap.SoundID.NextWaveStart);
		
		UIManager.instance.mPreventWaveFillUpdates = true;
		mWaveComplete.SetActive(true);
		mWaveComplete.transform.localScale = new Vector3(0.001f, 0.001f, 1.0f);
		mWaveComplete.GetComponent<UILabel>().alpha = 1.0f;
		
		iTween.ScaleTo(
			mWaveComplete,
			iTween.Hash("scale", new Vector3(1.5f, 1.5f, 1.0f), "time", 0.25f, "delay", 0.0f)
			);
		
		iTween.ScaleTo(
			mWaveComplete,
			iTween.Hash("scale", new Vector3(1.0f, 1.0f, 1.0f), "time", 0.5f, "delay", 0.25f, "easetype", iTween.EaseType.easeInOutQuad,
						"oncomplete", "FadeWaveCompleteMessageOut", "oncompletetarget", gameObject)
			);
	}
	
	/// <summary>
	/// Fades from 1 to 0 over one second, ignoring time scale, and refills damage to maxHealth at
	/// the start of the fade.
	/// </summary>
	private void FadeWaveCompleteMessageOut()
	{
		iTween.ValueTo(
			gameObject,
			iTween.Hash("from", 1f, "to", 0f, "time", 1f, "onupdatetarget", gameObject, "onupdate", "OnUpdateWaveComplete", "ignoretimescale", true)
			);
		 
		//UpdateDamage of Full
		UIManager.instance.UpdateDamage(GameManager.instance.maxHealth,true);
	}
	
	/// <summary>
	/// The value runs from 1 to 0; the full and empty fills always sum to 1, for example 0.3 and
	/// 0.7. The finish is detected when the value equals 0, the tween's end value.
	/// </summary>
	private void OnUpdateWaveComplete(float _percent)
	{
		mWaveComplete.GetComponent<UILabel>().alpha = _percent;
		mWaveComplete.transform.localScale = new Vector3(_percent,_percent,1);
		mWaveFillFull.GetComponent<UITexture>().fillAmount = _percent;
		mWaveFillEmpty.GetComponent<UITexture>().fillAmount = 1-_percent;
		
		if( _percent == 0 )
		{
			OnCompleteWaveCompleteMessage();	
		}
	}
	
	private void OnCompleteWaveCompleteMessage()
	{
		mWaveComplete.SetActive(false);
		
		UIManager.instance.mPreventWaveFillUpdates = false;
		
		AnalyticsManager.TrackEvent(EventID.Game_Wave_Complete, WaveManager.instance.currentWave );
		
		// Shows the next wave's number before starting it; for example, a currentWave of 2
		// displays 3.
		mWaveNumber.text = (WaveManager.instance.currentWave+1).ToString();
		
		iTween.ScaleTo(
			mWaveNumber.gameObject,
			iTween.Hash("scale", new Vector3(1.5f, 1.5f, 1.0f), "time", 0.25f, "delay", 0.0f)
			);
		
		iTween.ScaleTo(
			mWaveNumber.gameObject,
			iTween.Hash("scale", new Vector3(1.0f, 1.0f, 1.0f), "time", 0.5f, "delay", 0.25f, "easetype", iTween.EaseType.easeInOutQuad)
			);
		
		WaveManager.instance.StartNextWave();
	}
	
	private void OnUrlClicked()
	{
		SoundController.playSoundID(SoundMap.SoundID.ButtonClick);
		AnalyticsManager.TrackEvent(EventID.Nav_Summary_URL);
		// Opens a browser window through page JavaScript, which needs a hosting web page.
		Application.ExternalEval("window.open('http://www.movie-site.example','Movie Site')");
	}
	
	private void OnPauseClicked()
	{
		// Ignored until EnablePauseButton has been called; after that, a pause opens the quit
		// confirmation.
		if (mPauseButtonEnabled)
		{
			SoundController.playSoundID(SoundMap.SoundID.ButtonClick);
			OnQuitGameClicked();
		}
	}
	
	private void OnSoundClicked()
	{
		OnSoundClicked(true);
	}
	
	/// <summary>
	/// Toggles effects and sets music to match. The listener volume changes only when
	/// mCameraListener is set. The button proxy's normal and rollover sprites are updated too, so a
	/// later rollout restores the matching art.
	/// </summary>
	private void OnSoundClicked(bool _playSoundClick)
	{
		SoundController.IsMuteSfx = !SoundController.IsMuteSfx;
		SoundController.IsMuteMusic = SoundController.IsMuteSfx;
		
		mIsAudioOn = !SoundController.IsMuteSfx;
		
		if (_playSoundClick)
		{
			SoundController.playSoundID(SoundMap.SoundID.ButtonClick);
		}
		
		if (mCameraListener != null)
		{
			AudioListener.volume = mIsAudioOn ? 1 : 0;
		}
		
		mButtonAudioOnOff.GetComponent<SpriteRenderer>().sprite = mIsAudioOn ? mSpriteAudioOn : mSpriteAudioOff;
		mButtonAudioOnOff.GetComponent<UIButtonTapMessageProxy>().mArtNormal = mIsAudioOn ? mSpriteAudioOn : mSpriteAudioOff;
		mButtonAudioOnOff.GetComponent<UIButtonTapMessageProxy>().mArtRollover = mIsAudioOn ? mSpriteAudioOnRoll : mSpriteAudioOffRoll;
	}
	
	/// <summary>
	/// Triggers the camera intro only when the camera has an Animator. It then plays the camera
	/// audio after one second, spawns the first wave and starts the car's timer.
	/// </summary>
	public void StartCameraAnimationToTopDown()
	{
		if (GameManager.instance.mainCam.GetComponent<Animator>())
		{
			GameManager.instance.mainCam.GetComponent<Animator>().SetBool("StartIntro",true);
		}
		
		//Play the Sound after some delay
		GameManager.instance.mainCam.audio.PlayDelayed(1f);
		WaveManager.instance.SpawnFirstWave();
		CarUserControl.instance.startTimer = true;
		
		AnalyticsManager.TrackEvent(EventID.Nav_Game_Start);
	}

	public void EnablePauseButton()
	{
		mPauseButtonEnabled = true;
	}
	
	/// <summary>
	/// Logs only when SHOW_TRACES is true; the constant is fixed per class.
	/// </summary>
	private static void devTrace(string _stringToTrace)
	{
		if (SHOW_TRACES)
		{
			Debug.Log(_stringToTrace);
		}
	}
}
