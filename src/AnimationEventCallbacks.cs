/*
 * Holds public no-argument methods, suited to animation events, that start loading scene index 1
 * asynchronously, ask the TitleMenuManager singleton to start its video, or deactivate this
 * object.
 */
using UnityEngine;

public class AnimationEventCallbacks : MonoBehaviour
{
	//
	// STATIC
	//
	
	// Show debug traces
	private static readonly bool SHOW_TRACES = true;
	
	//
	// PUBLIC METHODS
	//
	
	public void GotoGame ()
	{
		Application.LoadLevelAsync (1);
	}
	
	public void StartPlayingVideo ()
	{
		TitleMenuManager.Instance.StartPlayingVideo ();
	}
	
	// Hides self
	public void HideSelf ()
	{
		gameObject.SetActive (false);
	}

	//
	// STATIC METHODS
	//
	
	private static void devTrace (string _stringToTrace)
	{
		if (SHOW_TRACES)
		{
			Debug.Log (_stringToTrace);
		}
	}	
}
