/*
 * Checks the static sound controller and the game's sound manager by the "sound:" lines they
 * print. Tests play IDs directly, advance time with Run, and count matches in Out. The last test
 * uses StartGame to get a car audio source and the game-over flag.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Job 19: the sound library and the game's sound manager.
public class SoundTests : GameTest
{
	[Fact]
	public void SoundMapSoundsPlayWithTheirRelativeVolumeOnOneEffectsSource()
	{
		Load(1);
		Run("frames 1");
		// For ComboStart, the 0.5 argument prints as volume 0.75, which matches the 1.5 this sound
		// prints at full volume in the HUD tests. The 0.7 argument prints as the pitch. NoMusic
		// has no files and prints nothing.
		SoundController.playSoundID(SoundMap.SoundID.ComboStart, 0.7f, -1, 0.5f);
		SoundController.playSoundID(SoundMap.SoundID.ButtonClick, 1f, 0);
		SoundController.playSoundID(SoundMap.SoundID.NoMusic);
		Assert.Equal(new[] { "sound: UI_ComboStart2 volume 0.75 pitch 0.7", "sound: mouse_over volume 0.5 pitch 1" }, Out.Where(l => l.StartsWith("sound")));
		// All effects share one source, and getSoundObject returns the same object for an ID on
		// each call.
		Assert.Single(All<AudioSource>(), a => a.name == "AudioSourceSfx");
		Assert.Same(SoundMap.getSoundObject(SoundMap.SoundID.NoMusic), SoundMap.getSoundObject(SoundMap.SoundID.NoMusic));
		Assert.Empty(SoundMap.getSoundObject(SoundMap.SoundID.NoMusic).SoundFiles);

		// With effects muted nothing more is printed, so the count stays at the two earlier lines.
		SoundController.IsMuteSfx = true;
		SoundController.playSoundID(SoundMap.SoundID.ComboStart);
		Assert.Equal(2, Count("sound: "));
	}

	[Fact]
	public void OverlapProtectionHoldsBackARepeatForAQuarterSecond()
	{
		Load(1);
		// The immediate second play and the play after 14 frames are both held back. After 2 more
		// frames the repeat plays.
		SoundController.playSoundID(SoundMap.SoundID.ComboIncrease);
		SoundController.playSoundID(SoundMap.SoundID.ComboIncrease);
		Run("frames 14");
		SoundController.playSoundID(SoundMap.SoundID.ComboIncrease);
		Assert.Equal(1, Count("UI_ComboMultiplier3"));
		Run("frames 2");
		SoundController.playSoundID(SoundMap.SoundID.ComboIncrease);
		Assert.Equal(2, Count("UI_ComboMultiplier3"));
	}

	[Fact]
	public void DelayedPlaysWaitInGameTimeAndEndWithTheScene()
	{
		Load(1);
		// The delay runs in scaled game time. At half scale, a 0.5 delay is still pending after 55
		// frames and has played after 65.
		Time.timeScale = 0.5f;
		SoundController.playSoundIDWithDelay(0.5f, SoundMap.SoundID.ComboComplete);
		Run("frames 55");
		Assert.False(Printed("UI_ComboOver"));
		Run("frames 10");
		Assert.True(Printed("sound: UI_ComboOver"));

		SoundController.playSoundIDWithDelay(0.1f, SoundMap.SoundID.ComboComplete);
		// Reloading the level drops the pending delayed play, while a direct play afterwards still
		// works.
		Run("load 1", "frames 30");
		Assert.Equal(1, Count("UI_ComboOver"));
		SoundController.playSoundID(SoundMap.SoundID.ComboComplete);
		Assert.Equal(2, Count("UI_ComboOver"));
	}

	[Fact]
	public void TheMonitorFollowsItsListener()
	{
		Load(1);
		Run("place MainCamera 5 6 7", "frames 1");
		// The listener object copies the position of the camera it follows.
		Assert.Equal("(5, 6, 7)", Find("SoundListener").transform.position.ToString());
	}

	[Fact]
	public void SoundGroupsPickRandomlyWithoutRepeatsInSequenceOrNotAtAll()
	{
		// In random mode, three picks return each index once before any repeat. Sequence mode
		// cycles 0, 1, 2 and wraps to 0. An empty group gives -1.
		SoundGroup group = new SoundGroup(SoundMap.SoundID.NoSound);
		foreach (string file in new[] { "a", "b", "c" }) group.addSound(file);
		int[] picks = { group.getSoundIndex(), group.getSoundIndex(), group.getSoundIndex() };
		Assert.Equal(new[] { 0, 1, 2 }, picks.OrderBy(i => i));
		Assert.InRange(group.getSoundIndex(), 0, 2);

		SoundGroup sequence = new SoundGroup(SoundMap.SoundID.NoSound) { PlaySoundsInSequence = true };
		foreach (string file in new[] { "a", "b", "c" }) sequence.addSound(file);
		Assert.Equal(new[] { 0, 1, 2, 0 }, new[] { sequence.getSoundIndex(), sequence.getSoundIndex(), sequence.getSoundIndex(), sequence.getSoundIndex() });
		Assert.Equal(-1, new SoundGroup(SoundMap.SoundID.NoSound).getSoundIndex());
	}

	[Fact]
	public void SoundManagerPlaysARandomFamilyMemberInItsRangesAndNothingAfterGameOver()
	{
		StartGame();
		AudioSource source = Get<AudioSource>("Car");
		HashSet<string> clips = new HashSet<string>();
		Out.Clear();
		// Forty random plays must hit all three impact clips, each with volume in 0.8 to 1 and
		// pitch in 0.9 to 1.1. The invariant culture reads the dot decimals.
		for (int i = 0; i < 40; i++) SoundManager.instance.PlaySoundRandomPitch(SoundManager.instance.hoodImpactClip1, source);
		foreach (Match m in Out.Select(l => Regex.Match(l, @"^sound: (\w+) volume ([\d.]+) pitch ([\d.]+)")).Where(m => m.Success))
		{
			clips.Add(m.Groups[1].Value);
			Assert.InRange(float.Parse(m.Groups[2].Value, System.Globalization.CultureInfo.InvariantCulture), 0.8f, 1f);
			Assert.InRange(float.Parse(m.Groups[3].Value, System.Globalization.CultureInfo.InvariantCulture), 0.9f, 1.1f);
		}
		Assert.Equal(new[] { "hoodImpactClip1", "hoodImpactClip2", "hoodImpactClip3" }, clips.OrderBy(c => c));

		// Once gameOver is set, the manager prints no sound.
		Game.gameOver = true;
		Out.Clear();
		SoundManager.instance.PlaySoundRandomPitch(SoundManager.instance.suvImpact, source);
		Assert.False(Printed("sound"));
	}
}
