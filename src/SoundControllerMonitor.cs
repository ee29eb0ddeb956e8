/*
 * Tells SoundController of each scene load, and each frame moves this object to
 * mListenersLocation's position when one is set.
 */
using UnityEngine;

public class SoundControllerMonitor : MonoBehaviour
{
	public Transform mListenersLocation;
	
	private void OnLevelWasLoaded (int _level)
	{
		// SOUNDLIB
		SoundController.OnSceneChange();
	}
	
	private void Update ()
	{
		if (mListenersLocation != null)
		{
			transform.position = mListenersLocation.position;
		}
	}
}
