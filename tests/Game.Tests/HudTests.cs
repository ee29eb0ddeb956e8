/*
 * Drives a started game to check combo scoring and the HUD. It covers the combo score, multiplier
 * label, phrase, animator flag and sounds, plus the counting score label, the three health bars
 * and the wave bar. Each test calls StartGame, feeds collisions and frame counts through Run, then
 * reads UI components by object name and the printed lines kept in Out.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Jobs 12 and 13: combos and the HUD.
public class HudTests : GameTest
{
	[Fact]
	public void KillsWithinTwoSecondsBuildACombo()
	{
		StartGame();
		Game.health = 50;
		// A lone kill gives 100 points and no health, so it is not yet a combo.
		Run("collide Car Melee(Clone) 10");
		Assert.Equal(100, ComboManager.instance.score);
		Assert.Equal(50f, Game.health);
		// The second kill 60 frames later is still inside the combo window: it adds 200 points,
		// heals 0.6, shows 2X and plays the increase and start sounds.
		Run("frames 60", "collide Car Melee(Clone)#2 10");
		Assert.Equal(300, ComboManager.instance.score);
		Assert.Equal(50.6f, Game.health, 3);
		Assert.Equal("2X", Get<UILabel>("ComboMultiplier").text);
		Assert.True(Get<Animator>("ComboManager").GetBool("IsBuildingCombo"));
		Assert.Equal(new[] { "sound: UI_ComboMultiplier3 volume 0.144 pitch 0.4", "sound: UI_ComboStart2 volume 1.5 pitch 1" },
			Out.FindAll(l => l.StartsWith("sound: UI_")));
		// A ranged kill in the same window lifts the total to 750 and the multiplier to 3X. The
		// label pops to double scale and settles back within the next 31 frames.
		Run("frames 20", "collide Car Ranged(Clone) 10");
		Assert.Equal(750, ComboManager.instance.score);
		Assert.Equal("3X", Get<UILabel>("ComboMultiplier").text);
		Assert.Equal(2f, Find("ComboMultiplier").transform.localScale.x);
		Run("frames 31");
		Assert.Equal(1f, Find("ComboMultiplier").transform.localScale.x);

		// The combo ends between these two waits. Only then is the highest combo submitted, the
		// building flag cleared and the phrase emptied. The over sound follows 31 frames later.
		Run("frames 80");
		Assert.False(Printed("HighestCombo"));
		Run("frames 15");
		Assert.True(Printed("page: kongregate.stats.submit(\"HighestCombo\", 3)"));
		Assert.False(Get<Animator>("ComboManager").GetBool("IsBuildingCombo"));
		Assert.Equal("", Get<UILabel>("ComboPhrase").text);
		Assert.False(Printed("UI_ComboOver"));
		Run("frames 31");
		Assert.True(Printed("sound: UI_ComboOver volume 0.5"));

		// Until the combo animation completes, a new combo does not start its display again.
		ComboManager.instance.UpdateScore(10);
		ComboManager.instance.UpdateScore(10);
		Assert.Equal(1, Count("UI_ComboStart2"));
		// The OnComboAnimationComplete message is what lets the display start again, so the next
		// pair of scores plays the start sound a second time.
		Run("frames 130", "send ComboManager OnComboAnimationComplete");
		ComboManager.instance.UpdateScore(10);
		ComboManager.instance.UpdateScore(10);
		Assert.Equal(2, Count("UI_ComboStart2"));
	}

	[Fact]
	public void CombosOfSixShowEachPhraseOnceBeforeAnyRepeats()
	{
		StartGame();
		List<string> phrases = new List<string>();
		for (int combo = 0; combo < 5; combo++)
		{
			for (int kill = 0; kill < 6; kill++) ComboManager.instance.UpdateScore(10);
			Run("frames 125");
			phrases.Add(Get<UILabel>("ComboPhrase").text);
		}
		// Each combo is six kills. The first four phrases are all different, and the fifth repeats
		// one of them.
		Assert.Equal(4, new HashSet<string>(phrases.GetRange(0, 4)).Count);
		Assert.Contains(phrases[4], phrases.GetRange(0, 4));
		Assert.True(Printed("page: kongregate.stats.submit(\"HighestCombo\", 6)"));
	}

	[Fact]
	public void ScoreCountsUpToTheTotal()
	{
		StartGame();
		Run("collide Car Melee(Clone) 10", "frames 45");
		// Midway through the count, the label shows a value between the start and the total, at
		// normal scale. After 91 frames in all it shows the full 100.
		Assert.InRange(int.Parse(Get<UILabel>("Score").text), 30, 70);
		Assert.Equal(1.0f, Find("Score").transform.localScale.x);
		Run("frames 46");
		Assert.Equal("100", Get<UILabel>("Score").text);
	}

	[Fact]
	public void DamageDropsBlueAndWhiteAtOncePinkLaterAndHealingRaisesThem()
	{
		StartGame();
		UITexture blue = Get<UITexture>("HealthBlue"), white = Get<UITexture>("HealthWhite"), pink = Get<UITexture>("HealthPink");
		Run("send Melee(Clone) Fire");
		// One enemy shot removes a tenth of the bar. Blue and white follow at once, while pink is
		// still full after 25 frames and has caught up by 50.
		Assert.Equal(0.9f, blue.fillAmount, 3);
		Assert.Equal(0.9f, white.fillAmount, 3);
		Assert.Equal(1f, pink.fillAmount);
		Run("frames 25");
		Assert.Equal(1f, pink.fillAmount);
		Run("frames 25");
		Assert.Equal(0.9f, pink.fillAmount, 3);

		Game.updateHealth(5);
		Assert.Equal(0.95f, blue.fillAmount, 3);
		Assert.Equal(0.95f, white.fillAmount, 3);
		Assert.Equal(0.9f, pink.fillAmount, 3);
		// Healing past the maximum is capped at 100 health, and pink rises back to full over the
		// following frames.
		Game.updateHealth(50);
		Assert.Equal(100f, Game.health);
		Run("frames 50");
		Assert.Equal(1f, pink.fillAmount, 3);
	}

	[Fact]
	public void WaveBarFillsWithTheShareOfTheWaveGone()
	{
		StartGame();
		Assert.Equal(0f, Get<UITexture>("WaveFill").fillAmount);
		Run("collide Car Melee(Clone) 10", "frames 1");
		// One kill fills a fifth of the wave bar, and the background shows the remaining 0.8.
		Assert.Equal(0.2f, Get<UITexture>("WaveFill").fillAmount, 3);
		Assert.Equal(0.8f, Get<UITexture>("WaveFillBackground").fillAmount, 3);
	}
}
