/*
 * Holds the settings for one sound event: its files with a volume per file, loop and music fade
 * settings, and overlap timing. addSound appends files. getSoundIndex deals file indices from a
 * queue, so every file is used once before any repeats, in random or insertion order. init sets
 * defaults from the sound type: MusicLoop groups loop, and MusicSFX groups are marked to stop
 * music.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SoundGroup
{	
	//
	// STATIC
	//
	
	// Show debug traces
	private static readonly bool SHOW_TRACES = false;
	
	//
	// PUBLIC FIELDS
	//
	
	public SoundMap.SoundID SoundID;
	
	public SoundTypeID SoundType = SoundTypeID.SFX;
	
	public string[] SoundFiles;
	
	public float[] RelativeVolume;
	
	public bool Loop;
	
	public float DurationMusicFadeInThis;
	
	public float DurationMusicFadeOutOther;
	
	public bool ThisSoundStopsMusic;
	
	public bool PlaySoundsInSequence;
	
	public bool OverlapProtectionEnabled = false;
	
	public float LastTimePlayedSound;
	
	//
	// PRIVATE FIELDS
	//
	
	// Overlapping time
	private float mOverlapProtectionDuration = 0.1f;
	
	private List<int> mSoundFileIndexQueue;
	
	private static readonly float DURATION_AUDIO_FADE_OUT = 0.5f;
	
	private static readonly float DURATION_AUDIO_FADE_IN = 2f;
	
	//
	// CONSTRUCTOR
	//
	
	public SoundGroup (SoundMap.SoundID _id)
	{
		init (_id, SoundTypeID.SFX);
	}
	
	public SoundGroup (SoundMap.SoundID _id, SoundTypeID _type)
	{
		init (_id, _type);
	}

	//
	// PROPERTIES
	//

	public float OverlapProtectionDuration { 
		get {
			return this.mOverlapProtectionDuration;
		}
		set {
			mOverlapProtectionDuration = value;
			// Also sets the last play time to the negative of the duration, e.g. 0.25 gives -0.25.
			LastTimePlayedSound = -mOverlapProtectionDuration;
		}
	}

	//
	// PUBLIC METHODS
	//
	
	public void addSound (string _soundFile)
	{
		addSound (_soundFile, 1f);
	}
	
	public void addSound (string _soundFile, float _relativeVolume)
	{
		// Both arrays grow together, so SoundFiles[i] and RelativeVolume[i] stay paired.
		SoundFiles = ArrayTools.addToBuiltinArray(SoundFiles, _soundFile);
		RelativeVolume = ArrayTools.addToBuiltinArray(RelativeVolume, _relativeVolume);
	}
	
	// Randomizes sound effects in terms of which one is played
	public int getSoundIndex ()
	{
		if (mSoundFileIndexQueue == null)
		{
			mSoundFileIndexQueue = new List<int> ();
		}
		
		// Refills the queue with 0 to n-1 only once it is empty. With no files it stays empty, and
		// -1 is returned.
		if (mSoundFileIndexQueue.Count == 0 && SoundFiles != null)
		{
			for (int i = 0; i < SoundFiles.Length; i++)
			{
				mSoundFileIndexQueue.Add (i);	
			}
		}
		
		int soundIndex = -1;
		
		if (mSoundFileIndexQueue.Count > 0)
		{
			// Takes a random remaining index; sequence mode takes the front instead, giving 0, 1,
			// 2 and then restarting. With three files, random mode might return 2, 0, 1 before
			// refilling.
			int removalIndex = UnityEngine.Random.Range (0, mSoundFileIndexQueue.Count);
			
			// If in sequence
			if (PlaySoundsInSequence)
			{
				removalIndex = 0;	
			}
			
			soundIndex = mSoundFileIndexQueue[removalIndex];
			mSoundFileIndexQueue.RemoveAt (removalIndex);
		}
		
		return soundIndex;
	}
	
	private void init (SoundMap.SoundID _id, SoundTypeID _type)
	{
		SoundID = _id;
		SoundType = _type;
		
		SoundFiles = new string[0];
		PlaySoundsInSequence = false;
		RelativeVolume = new float[0];
		
		// Fade durations default to 2 seconds in and 0.5 seconds out.
		Loop = (SoundType == SoundTypeID.MusicLoop) ? true : false;
		DurationMusicFadeInThis = DURATION_AUDIO_FADE_IN;
		DurationMusicFadeOutOther = DURATION_AUDIO_FADE_OUT;
		
		ThisSoundStopsMusic = (SoundType == SoundTypeID.MusicSFX) ? true : false;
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
