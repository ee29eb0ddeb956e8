/*
 * Static registry from SoundID to SoundGroup, built on the first getSoundObject call. init creates
 * a group per event with its file path and relative volume, then logs a warning for each enum
 * value left without a group. A request for an ID that is still missing gets an empty group, which
 * is stored and returned on later calls.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundMap
{
	//
	// STATIC
	//
	
	// Show debug traces
	private static readonly bool SHOW_TRACES = false;
	
	public enum SoundID
	{
		NoSound,
		NoMusic,
		// to menu screen
		ButtonClick,
		ButtonPlay,
		// start combos
		ComboStart,
		// increasing combos
		ComboIncrease,
		// combo complete
		ComboComplete,
		GameOverPanelUp,
		SlowMotionStart,
		NextWaveStart,
	}
	
	//
	// PRIVATE FIELDS
	//
	
	// Hash table of sound groups
	private static bool hasBeenInit = false;
	private static Dictionary<SoundID, SoundGroup> soundGroups;
	
	//
	// PRIVATE METHODS
	//
	
	// Initializes sound data as a static collection
	private static void init ()
	{
		if (!hasBeenInit)
		{			
			// The flag is set before building, so every later call skips this whole block.
			hasBeenInit = true;
			soundGroups = new Dictionary<SoundID, SoundGroup> ();
			SoundGroup grp;
			// no sound
			grp = new SoundGroup (SoundID.NoSound);
			soundGroups[grp.SoundID] = grp;
			
			// button play
			grp = new SoundGroup (SoundID.ButtonPlay);
			soundGroups[grp.SoundID] = grp;	
			grp.addSound ("Sounds/UI_ButtonPlay", 1f);
			
			// button click
			grp = new SoundGroup (SoundID.ButtonClick);
			soundGroups[grp.SoundID] = grp;
			grp.addSound ("Sounds/mouse_over", .5f);
			
			// combos
		grp = new SoundGroup (SoundID.ComboStart);
		soundGroups[grp.SoundID] = grp;
		grp.addSound ("Sounds/UI_ComboStart2", 1.5f);
		
		grp = new SoundGroup (SoundID.ComboIncrease);
		soundGroups[grp.SoundID] = grp;
		grp.addSound ("Sounds/UI_ComboMultiplier3", 0.2f);
		// Enables 0.25-second overlap protection; setting the duration also sets the group's last
		// play time to -0.25.
		grp.OverlapProtectionEnabled = true;
		grp.OverlapProtectionDuration = .25f;
		
		grp = new SoundGroup (SoundID.ComboComplete);
		soundGroups[grp.SoundID] = grp;
		grp.addSound ("Sounds/UI_ComboOver", 0.5f);
		
		grp = new SoundGroup (SoundID.GameOverPanelUp);
		soundGroups[grp.SoundID] = grp;
		grp.addSound ("Sounds/UI_GameOverPanel", 1f);
		
		grp = new SoundGroup (SoundID.SlowMotionStart);
		soundGroups[grp.SoundID] = grp;
		grp.addSound ("Sounds/UI_WaveComplete", 1f);
		
		grp = new SoundGroup (SoundID.NextWaveStart);
		soundGroups[grp.SoundID] = grp;
		grp.addSound ("Sounds/UI_CinematicImpact", .7f);
			
			// Each value is cast to int and used as an index back into enumVals. This lines up
			// because the values run 0 to 9 in declaration order. NoMusic is the only value
			// without a group, so it is the one warned about.
			SoundID[] enumVals = (SoundID[]) System.Enum.GetValues (typeof(SoundID));
			
			foreach (int e in enumVals)
			{
				if (!soundGroups.ContainsKey (enumVals[e]))
				{
					Debug.LogWarning ("Do not have sound defined for sound event " + (enumVals[e]).ToString());
				}
			}
		}
	}
	
	public static SoundGroup getSoundObject (SoundID _soundID)
	{
		// Ensures the dictionary exists before the lookup.
		init ();
		if (soundGroups.ContainsKey (_soundID))
		{
			return soundGroups[_soundID];
		}
		else
		{
			// The new group has no files, so its getSoundIndex returns -1.
			SoundGroup grp = new SoundGroup (_soundID);
			soundGroups[grp.SoundID] = grp;
			return grp;
		}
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
