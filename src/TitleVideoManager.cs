/*
 * Downloads one movie with WWW inside a coroutine and exposes the download progress. It reports
 * the result exactly once through a stored callback. mHasStartedLoadingVideo lets only the first
 * PreloadVideo call start a download.
 */
using System;
using System.Collections;
using UnityEngine;

public class TitleVideoManager : MonoBehaviour
{
	public MovieTexture mLoadedVideo;
	
	private Action<bool> mCallbackPreloadComplete;
	private bool mHasStartedLoadingVideo;
	private WWW mVideoLoader;
	
	private static readonly bool SHOW_TRACES = false;
	
	private void Awake()
	{
		mHasStartedLoadingVideo = false;
	}
	
	/// <summary>
	/// Later calls still send the Load_VideoStart event, but their callbacks are dropped and never
	/// invoked.
	/// </summary>
	public void PreloadVideo(string _url, System.Action<bool> _onComplete)
	{
		devTrace("TitleVideoPlayer.PreloadVideo() :: " + _url);
		AnalyticsManager.TrackEvent(EventID.Load_VideoStart);
		
		if (!mHasStartedLoadingVideo)
		{
			mHasStartedLoadingVideo = true;
			
			mCallbackPreloadComplete = _onComplete;
			mVideoLoader = new WWW(_url);
			StartCoroutine(startLoadingVideo());
		}
	}
	
	private IEnumerator startLoadingVideo()
	{
		devTrace("TitleVideoPlayer.startLoadingVideo()");
		
		// Suspends the coroutine until the WWW request has finished, whether it succeeded or
		// failed.
		yield return mVideoLoader;
		
		if (mVideoLoader.error != null)
		{
			devTrace("TitleVideoPlayer.startLoadingVideo() :: Error loading video - " + mVideoLoader.error);
			onPreloadVideoFailed(mVideoLoader.error);
		}
		else
		{
			// mLoadedVideo is assigned before the callback runs, so the callback can use it.
			mLoadedVideo = mVideoLoader.movie;
			onPreloadVideoSuccess();
		}
	}
	
	/// <summary>
	/// Returns 0 until a loader exists, then the WWW progress between 0 and 1.
	/// </summary>
	public float GetPreloadProgress()
	{
		float loadProgress = 0;
		if (mVideoLoader != null)
		{
			loadProgress = mVideoLoader.progress;
		}
		return loadProgress;
	}
	
	private void onPreloadVideoFailed(string _error)
	{
		AnalyticsManager.TrackEvent(EventID.Load_VideoFailed, 0, _error);
		
		if (mCallbackPreloadComplete != null)
		{
			mCallbackPreloadComplete(false);
		}
		// Cleared after use so the callback can fire at most once.
		mCallbackPreloadComplete = null;
	}
	
	private void onPreloadVideoSuccess()
	{
		AnalyticsManager.TrackEvent(EventID.Load_VideoComplete);
		
		if (mCallbackPreloadComplete != null)
		{
			mCallbackPreloadComplete(true);
		}
		// Cleared after use so the callback can fire at most once.
		mCallbackPreloadComplete = null;
	}
	
	private static void devTrace(string _stringToTrace)
	{
		if (SHOW_TRACES)
		{
			Debug.Log(_stringToTrace);
		}
	}
}
