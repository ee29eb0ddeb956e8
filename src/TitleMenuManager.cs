/*
 * Drives the title screen's intro video through four states: main menu, waiting for the preload,
 * playing, and complete. Preloading through TitleVideoManager starts in init, before any click.
 * The Play click and the preload callback can each move the state to VIDEO_PLAY, whichever of them
 * arrives second. Update feeds the progress bar while waiting and polls playback while playing.
 * Skip, preload failure, failed playback start and the natural end all go through
 * OnVideoSkipClicked(bool), and animator bools mirror each step for the UI.
 */
using UnityEngine;

public class TitleMenuManager : MonoBehaviour
{
	public enum MenuState
	{
		MAIN_MENU,
		VIDEO_PRELOAD,
		VIDEO_PLAY,
		VIDEO_COMPLETE
	}
	
	/// <summary>
	/// Set in Awake, so the last instance to wake is the one kept.
	/// </summary>
	public static TitleMenuManager Instance;
	
	public Animator UIAnimator;
	
	public TitleVideoManager TitleVideo;
	public LoaderPercent mPreloadProgressBar;
	public GameObject mVideoTargetDisplay;
	
	private MenuState mCurrentState;
	private bool mVideoHasStartedPlaying;
	private float mTimeStartedPlayingVideo;
	
	private static readonly bool SHOW_TRACES = true;
	private static readonly string ANIMATOR_PROP_READY_TO_PLAY = "ReadyToPlay";
	private static readonly string ANIMATOR_PROP_VIDEO_LOADED = "VideoLoaded";
	private static readonly string ANIMATOR_PROP_HAS_COMPLETED_VIDEO = "HasCompletedVideo";
	
	private static readonly string VIDEO_URL = "http://www.game-site.example/intro_clip_with-fades.ogg";
	private static readonly bool PRELOAD_VIDEO_ASAP = true;
	
	private void Awake()
	{
		Instance = this;
	}
	
	private void Start()
	{
		init();
	}
	
	private void init()
	{
		// Every animator bool is reset here so the UI always starts on the main menu, whatever the
		// animator's defaults are.
		mCurrentState = MenuState.MAIN_MENU;
		mVideoHasStartedPlaying = false;
		
		if (mVideoTargetDisplay != null)
		{
			mVideoTargetDisplay.SetActive(false);
		}
		
		UIAnimator.SetBool(ANIMATOR_PROP_READY_TO_PLAY, false);
		UIAnimator.SetBool(ANIMATOR_PROP_VIDEO_LOADED, false);
		UIAnimator.SetBool(ANIMATOR_PROP_HAS_COMPLETED_VIDEO, false);
		
		AnalyticsManager.TrackEvent(EventID.Load_AppComplete);
		AnalyticsManager.TrackScreen(ScreenID.Title);
		AnalyticsManager.TrackEvent(EventID.Nav_TitleStart);
		
		// The download begins now, so the video may already be loaded by the time Play is pressed.
		if (PRELOAD_VIDEO_ASAP)
		{
			TitleVideo.PreloadVideo(VIDEO_URL, OnVideoPreloadComplete);
		}
		
		// Muted effects are turned back on together with music here; muted music with effects on
		// is left unchanged.
		if (SoundController.IsMuteSfx)
        {
            SoundController.IsMuteSfx = false;

            SoundController.IsMuteMusic = false;
        }
        
	}
	
	private void Update()
	{
		// The bar updates only while waiting for the preload, and only when its own object is
		// active.
		if (mCurrentState == MenuState.VIDEO_PRELOAD && mPreloadProgressBar != null && mPreloadProgressBar.gameObject.activeSelf )
		{
			mPreloadProgressBar.SetPercentage(TitleVideo.GetPreloadProgress());
		}
		
		if (mCurrentState == MenuState.VIDEO_PLAY)
		{
			CheckVideoProgress();
		}
	}
	
	/// <summary>
	/// The VideoLoaded animator bool is read back as the record of a finished preload: if it is
	/// set, playback state starts at once, otherwise the state waits in VIDEO_PRELOAD for
	/// OnVideoPreloadComplete to advance it.
	/// </summary>
	private void OnMainMenuPlayClicked()
	{
		devTrace("TitleMenuManager.OnMainMenuPlayClicked()");
		SoundController.playSoundID(SoundMap.SoundID.ButtonPlay);
		UIAnimator.SetBool(ANIMATOR_PROP_READY_TO_PLAY, true);
		
		if (UIAnimator.GetBool(ANIMATOR_PROP_VIDEO_LOADED))
		{
			AnalyticsManager.TrackEvent(EventID.Nav_Video_PlayStart);
			mCurrentState = MenuState.VIDEO_PLAY;
		}
		else
		{
			mCurrentState = MenuState.VIDEO_PRELOAD;
			
			if (PRELOAD_VIDEO_ASAP == false)
			{
				TitleVideo.PreloadVideo(VIDEO_URL, OnVideoPreloadComplete);
			}
		}
		
		// Stops this object's own AudioSource once the menu is left.
		audio.Stop();
	}
	
	/// <summary>
	/// Parameterless handler for the skip button: it chooses the analytics events by whether the
	/// skip came during the wait or during playback, then runs the shared teardown.
	/// </summary>
	private void OnVideoSkipClicked()
	{
		if (mCurrentState == MenuState.VIDEO_PRELOAD)
		{
			AnalyticsManager.TrackEvent(EventID.Load_VideoAborted);
			AnalyticsManager.TrackEvent(EventID.Nav_Video_SkipPreload);
		}
		else
		{
			AnalyticsManager.TrackEvent(EventID.Nav_Video_SkipPlay);
		}
		
		OnVideoSkipClicked(true);
	}
	
	/// <summary>
	/// Shared end of the video for every path: setting VIDEO_COMPLETE stops the polling in Update,
	/// then the movie, its audio and the display are stopped and hidden.
	/// </summary>
	private void OnVideoSkipClicked(bool _userInitiatedSkip)
	{
		devTrace("TitleMenuManager.OnVideoSkipClicked()");
		
		SoundController.playSoundID(SoundMap.SoundID.ButtonPlay);
		
		UIAnimator.SetBool(ANIMATOR_PROP_HAS_COMPLETED_VIDEO, true);
		mCurrentState = MenuState.VIDEO_COMPLETE;
		
		if (TitleVideo.mLoadedVideo != null)
		{
			TitleVideo.mLoadedVideo.Stop();
		}
		
		if (mVideoTargetDisplay != null)
		{
			if (mVideoTargetDisplay.audio != null)
			{
				mVideoTargetDisplay.audio.Stop();
			}
			mVideoTargetDisplay.SetActive(false);
		}
	}
	
	/// <summary>
	/// A failed download skips the video entirely. A success while still on the main menu only sets
	/// VideoLoaded, which the Play click reads later.
	/// </summary>
	private void OnVideoPreloadComplete(bool _isSuccessful)
	{
		devTrace("TitleMenuManager.OnVideoPreloadComplete () :: " + _isSuccessful);
		if (_isSuccessful)
		{
			UIAnimator.SetBool(ANIMATOR_PROP_VIDEO_LOADED, true);
			
			if (mCurrentState == MenuState.VIDEO_PRELOAD)
			{
				AnalyticsManager.TrackEvent(EventID.Nav_Video_PlayStart);
				mCurrentState = MenuState.VIDEO_PLAY;
			}
			
		}
		else
		{
			UIAnimator.SetBool(ANIMATOR_PROP_HAS_COMPLETED_VIDEO, true);
			mCurrentState = MenuState.VIDEO_COMPLETE;
		}
	}
	
	/// <summary>
	/// Needs TitleVideo.mLoadedVideo already assigned, which TitleVideoManager does before its
	/// success callback. Either a guiTexture or an AudioSource on the display counts as playing;
	/// with neither, or no display object, the video ends at once through the skip path.
	/// </summary>
	public void StartPlayingVideo()
	{
		devTrace("TitleMenuManager.StartPlayingVideo()");
		bool isPlayingVideo = false;
		if (mVideoTargetDisplay != null)
		{
		
			MovieTexture movieTexture = TitleVideo.mLoadedVideo;
			
			if (mVideoTargetDisplay.guiTexture != null)
			{
				mVideoTargetDisplay.SetActive (true);
				mVideoTargetDisplay.guiTexture.texture = movieTexture;
				mTimeStartedPlayingVideo = Time.time;
				
				movieTexture.Play();
				isPlayingVideo = true;
				// Only the guiTexture branch sets this; until it is set, CheckVideoProgress treats
				// the video as not started and never ends it.
				mVideoHasStartedPlaying = true;
			}
			else
			{
				Debug.LogError("Make sure the GameObject you use to display the video contains a guiTexture");
			}
			
			if (mVideoTargetDisplay.audio != null)
			{
				mVideoTargetDisplay.SetActive (true);
				mVideoTargetDisplay.audio.clip = movieTexture.audioClip;
				mVideoTargetDisplay.audio.Play();
				isPlayingVideo = true;
			}
			else
			{
				Debug.LogError("Make sure the GameObject you use to display the video contains an audio source");
			}
			
		}
		
		if (!isPlayingVideo)
		{
			devTrace("TitleMenuManager.StartPlayingVideo() :: isPlayingVideo = false");
			OnVideoSkipClicked(false);
		}

	}
	
	/// <summary>
	/// Polled each frame in VIDEO_PLAY. Before playback starts it reports 0, while the movie plays
	/// 0.5, and once it has started and stopped 1, which ends the video. With no loaded movie,
	/// nothing happens.
	/// </summary>
	private void CheckVideoProgress()
	{
		if (TitleVideo.mLoadedVideo != null)
		{
			if (mVideoHasStartedPlaying == false)
			{
				OnVideoPlayProgress(0);
			}
			else if (TitleVideo.mLoadedVideo.isPlaying == true)
			{
				OnVideoPlayProgress(0.5f);
			}
			else
			{
				OnVideoPlayProgress(1);
			}
		}
	}
	
	/// <summary>
	/// Only a value of 1 or more acts; 0 and 0.5 are ignored.
	/// </summary>
	private void OnVideoPlayProgress(float _progressPercent)
	{
		if (_progressPercent >= 1.0f)
		{
			
			AnalyticsManager.TrackEvent(EventID.Nav_Video_PlayComplete);
			
			OnVideoSkipClicked(false);
		}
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
