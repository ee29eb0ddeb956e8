using UnityEngine;
using System.Collections;

/// <summary>
/// Plays the sound events of SoundMap as one-shots on a single effects source, made on first use
/// and lost with the scene. Music is not played through it.
/// </summary>
public class SoundController : MonoBehaviour
{
	//
	// STATIC
	//
	
	// Show debug traces
	private static readonly bool SHOW_TRACES = false;
	
	// GameManager leaves this source's pitch alone during slow motion
	private static readonly string SFX_SOURCE_NAME = "AudioSourceSfx";
	
	public static bool IsMuteSfx = false;
	
	public static bool IsMuteMusic = false;
	
	private static SoundController mSfxPlayer;
	
	//
	// PUBLIC METHODS
	//
	
	/// <summary>
	/// Plays one file of the group: the index given, or the group's next pick for -1. Nothing
	/// plays while effects are muted, or within the group's overlap protection time.
	/// </summary>
	public static void playSoundID (SoundMap.SoundID _soundID, float _pitch = 1f, int _soundIndex = -1, float _volume = 1f)
	{
		if (IsMuteSfx) return;
		
		SoundGroup grp = SoundMap.getSoundObject (_soundID);
		
		if (grp.OverlapProtectionEnabled && Time.realtimeSinceStartup - grp.LastTimePlayedSound < grp.OverlapProtectionDuration)
		{
			devTrace ("SoundController.playSoundID() :: overlap protected " + _soundID);
			return;
		}
		
		int soundIndex = (_soundIndex > -1) ? _soundIndex : grp.getSoundIndex ();
		if (soundIndex == -1) return;
		
		AudioClip clip = (AudioClip)Resources.Load (grp.SoundFiles[soundIndex]);
		AudioSource source = getSfxPlayer ().audio;
		source.pitch = _pitch;
		source.PlayOneShot (clip, _volume * grp.RelativeVolume[soundIndex]);
		
		grp.LastTimePlayedSound = Time.realtimeSinceStartup;
	}
	
	/// <summary>
	/// Plays the sound after the delay in game time, unless the scene changes first.
	/// </summary>
	public static void playSoundIDWithDelay (float _delay, SoundMap.SoundID _soundID)
	{
		getSfxPlayer ().StartCoroutine (playAfter (_delay, _soundID));
	}
	
	/// <summary>
	/// The scene change destroyed the effects source and its pending plays.
	/// </summary>
	public static void OnSceneChange ()
	{
		mSfxPlayer = null;
	}
	
	//
	// STATIC METHODS
	//
	
	private static SoundController getSfxPlayer ()
	{
		if (mSfxPlayer == null)
		{
			GameObject go = new GameObject (SFX_SOURCE_NAME);
			go.AddComponent<AudioSource> ();
			mSfxPlayer = go.AddComponent<SoundController> ();
		}
		return mSfxPlayer;
	}
	
	private static IEnumerator playAfter (float _delay, SoundMap.SoundID _soundID)
	{
		yield return new WaitForSeconds (_delay);
		playSoundID (_soundID);
	}
	
	private static void devTrace (string _stringToTrace)
	{
		if (SHOW_TRACES)
		{
			Debug.Log (_stringToTrace);
		}
	}
}
