/*
 * Tests the game's flow: each test loads scene 1, directly or through StartGame, moves it with Run
 * commands, Host.Collide and direct calls on GameManager and WaveManager, then checks counters,
 * labels, sprite names, Time.timeScale and printed lines. Collisions carry an impact speed:
 * against the car 3 and 4.9 leave a character alive while 6 and 10 kill, and between enemies 14
 * spares while 16 kills. Two tests change WaveManager fields after the first frame but before
 * StartCameraAnimationToTopDown, so the first wave's spawns use them.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 5, 6, 10, 11, 14-18, 28: the game's flow.
public class GameTests : GameTest
{
	[Fact]
	public void GameStartAppliesSavedLowEndAndStartsTheFirstWave()
	{
		// Saved before the load, so the first frame sees the low-end flag and MRScript and
		// headlights end up off.
		PlayerPrefs.SetInt("isLowEnd", 1);
		Load(1);
		Run("frames 1");
		// The first frame already submits the games-started stat and logs the screen, while car
		// control stays off until the intro is sent.
		Assert.True(Printed("page: kongregate.stats.submit(\"GamesStarted\", 1)"));
		Assert.True(Printed("AnalyticsManager.LogScreen() :: Game"));
		Assert.True(Game.isLowEnd);
		Assert.False(Game.MRScript.enabled);
		Assert.False(Game.headLightsGO.activeSelf);
		Assert.Equal("AudioOn", Get<SpriteRenderer>("AudioButton").sprite.name);
		Assert.False(CarUserControl.instance.canControl);

		Run("send Summary StartCameraAnimationToTopDown", "frames 1");
		// The first wave puts 5 enemies under EnemyHolder, each with move speed multiplier 0.8.
		Assert.Equal(5, Game.EnemyHolder.transform.childCount);
		Assert.True(Get<Animator>("MainCamera").GetBool("StartIntro"));
		Assert.True(Printed("sound: CameraIntro"));
		Assert.True(Printed("'Game - Start Play'"));
		Assert.True(CarUserControl.instance.canControl);
		Assert.All(Living(""), g => Assert.Equal(0.8f, g.GetComponent<ThirdPersonCharacter>().moveSpeedMultiplier));
	}

	[Fact]
	public void TheAxesDriveTheCarOnceControlStartsAndTheCameraFollows()
	{
		Load(1);
		Transform car = Find("Car").transform;
		Run("frames 1", "axis Vertical 1", "frames 30");
		// Vertical held before the intro leaves the car at (10, 0.5, 0) for 30 frames, as control
		// is still off.
		Assert.Equal(new Vector3(10, 0.5f, 0).ToString(), car.position.ToString());

		Run("send Summary StartCameraAnimationToTopDown", "frames 30");
		Assert.Equal(10f, car.position.x, 3);
		// Once controlled, Vertical moves the car along +z with x kept at 10; Horizontal then
		// turns it toward +x at height 0.5, and the camera holds the car's x and z.
		Assert.True(car.position.z > 5);
		Run("axis Horizontal 1", "frames 30");
		Assert.True(car.position.x > 11);
		Assert.Equal(0.5f, car.position.y, 3);
		Transform cam = Find("MainCamera").transform;
		Assert.Equal(car.position.x, cam.position.x, 3);
		Assert.Equal(car.position.z, cam.position.z, 3);
	}

	[Fact]
	public void WavesSpawnTwoMeleeAPassUnderCapsOnTheSideAwayFromTheCar()
	{
		Load(1);
		Run("frames 1");
		// Zeroed before the wave starts, shotgunCount holds back the wave's one shotgunner, so 4
		// spawn, in order melee, melee, ranged, melee, though numOfShotgun still reads 1.
		Waves.shotgunCount = 0;
		Run("send Summary StartCameraAnimationToTopDown");
		Assert.Equal(new[] { "Melee(Clone)", "Melee(Clone)", "Ranged(Clone)", "Melee(Clone)" },
			Game.EnemyHolder.transform.Cast<Transform>().Select(t => t.name).ToArray());
		Assert.Equal(4, Waves.enemyCounter);
		Assert.Equal(1, Waves.waves[0].numOfShotgun);
		// With the car at x 10 enemies land between x -45 and -35; with the car at x -10 they land
		// between 35 and 45.
		Assert.All(Living(""), g => Assert.InRange(g.transform.position.x, -45f, -35f));

		Load(1);
		Run("frames 1", "place Car -10 0.5 0", "send Summary StartCameraAnimationToTopDown");
		Assert.All(Living(""), g => Assert.InRange(g.transform.position.x, 35f, 45f));
	}

	[Fact]
	public void WavesTopUpWhatTheCapsHeldBack()
	{
		Load(1);
		Run("frames 1");
		Waves.waves[0].numOfMelee = 12;
		Run("send Summary StartCameraAnimationToTopDown", "frames 1");
		// Asking for 12 melee yields 10 living; after one dies the count is 9 at frame 200 and 10
		// again by frame 320.
		Assert.Equal(10, Living("Melee").Length);
		Host.Collide(Find("Car"), Living("Melee")[0], 10);
		Run("frames 200");
		Assert.Equal(9, Living("Melee").Length);
		Run("frames 120");
		Assert.Equal(10, Living("Melee").Length);
	}

	[Fact]
	public void AnSUVWhoseStartIsTakenSpawnsOnTheStripInstead()
	{
		StartGame();
		// (0, 0.5, 40) is where the SUV otherwise appears, so this melee takes its start.
		Run("place Melee(Clone) 0 0.5 40");
		// SpawnEnemy runs on a task with a 5 s limit, so a spawn that never returns fails the test
		// rather than hanging it.
		Assert.True(System.Threading.Tasks.Task.Run(() => Game.SpawnEnemy(Game.SUV)).Wait(5000));
		Assert.InRange(Find("SUV(Clone)").transform.position.x, -45f, -35f);
	}

	[Fact]
	public void NextWaveHealsAndRandomWavesFollowTheAuthoredOnes()
	{
		StartGame();
		// From wave 2 at health 40, StartNextWave heals to 100 and moves to wave 3 with currSUV 1,
		// and the waves array keeps 3 entries.
		Waves.currentWave = 2;
		Game.health = 40;
		Waves.StartNextWave();
		Assert.Equal(100, Game.health);
		Assert.Equal(3, Waves.waves.Length);
		Assert.Equal(1, Waves.currSUV);
		Assert.Equal(3, Waves.currentWave);
	}

	[Fact]
	public void RunningOverAnEnemyKillsItAndScoresThroughTheCombo()
	{
		StartGame();
		GameObject melee = Living("Melee")[0];
		Run("collide Car Melee(Clone) 3");
		Assert.Equal(0, Game.thugsKilled);
		// At 10 the melee dies: thugsKilled 1, Game.time 5, combo score 100, enemyCounter 5 to 4
		// and currMelee 3 to 2.
		Run("collide Car Melee(Clone) 10");
		Assert.True(melee.GetComponent<AICharacterControlMelee>().dead);
		Assert.Equal(1, Game.thugsKilled);
		Assert.Equal(5f, Game.time);
		Assert.Equal(100, ComboManager.instance.score);
		Assert.Equal(4, Waves.enemyCounter);
		Assert.Equal(2, Waves.currMelee);
		// Death swaps to a ragdoll: root collider and Animator go off while the Hips collider
		// turns on and its rigidbody stops being kinematic.
		Assert.False(melee.collider.enabled);
		Assert.False(melee.GetComponent<Animator>().enabled);
		Transform hips = melee.transform.FindChild("Hips");
		Assert.True(hips.collider.enabled);
		Assert.False(hips.rigidbody.isKinematic);
		Assert.All(melee.GetComponentsInChildren<MeshRenderer>(), r => Assert.Equal("Dead", r.material.name));
		Assert.True(GameObject.Find("BloodSplatter(Clone)"));
		Assert.True(Printed("sound: hoodImpactClip"));
		Assert.Contains(CarColors, c => c.r > 0);
		Assert.Equal(1f, Time.timeScale);
		// One kill leaves timeScale at 1; the body outlasts frame 590 and is destroyed by frame
		// 610.
		Run("frames 590");
		Assert.True(melee);
		Run("frames 20");
		Assert.False(melee);
	}

	[Fact]
	public void AnEnemyOutsideTheArenaDiesByItsOwnHandler()
	{
		StartGame();
		GameObject shotgun = Living("Shotgun")[0];
		// At x 60, outside the arena, the shotgunner dies on the next frame and counts as a kill,
		// currShotgun dropping to 0.
		Run("place Shotgun(Clone) 60 0.5 0", "frames 1");
		Assert.True(shotgun.GetComponent<AICharacterControlShotgun>().dead);
		Assert.Equal(1, Game.shotgunnersKilled);
		Assert.Equal(0, Waves.currShotgun);
	}

	[Fact]
	public void EachEnemyKindDiesOnlyAboveItsImpactSpeed()
	{
		StartGame();
		GameObject[] melee = Living("Melee");
		Host.Collide(Living("Ranged")[0], melee[0], 14);
		Assert.False(melee[0].GetComponent<AICharacterControlMelee>().dead);
		Host.Collide(Living("Ranged")[0], melee[0], 16);
		Assert.True(melee[0].GetComponent<AICharacterControlMelee>().dead);
		Host.Collide(Find("Car"), melee[1], 4.9f);
		Assert.False(melee[1].GetComponent<AICharacterControlMelee>().dead);

		GameObject shotgun = Living("Shotgun")[0];
		Host.Collide(melee[1], shotgun, 14);
		Assert.False(shotgun.GetComponent<AICharacterControlShotgun>().dead);
		Host.Collide(melee[1], shotgun, 16);
		Assert.True(shotgun.GetComponent<AICharacterControlShotgun>().dead);

		GameObject ranged = Living("Ranged")[0];
		Host.Collide(melee[1], ranged, 16);
		Assert.True(ranged.GetComponent<AICharacterControlRanged>().dead);
		Assert.Equal(1, Game.rangedKilled);

		// A gunner riding the SUV is not under AICharacters: only the car kills it.
		GameObject gunner = Game.SUV.transform.FindChild("Gunner").gameObject;
		// A copy of the SUV prefab gives a gunner to hit: 30 from a melee leaves it alive, 6 from
		// the car kills it, and the prefab's own gunner is untouched.
		GameObject rider = (GameObject)Object.Instantiate(Game.SUV, new Vector3(20, 0.5f, 20), Quaternion.identity);
		Host.Collide(melee[1], rider.transform.FindChild("Gunner").gameObject, 30);
		Assert.False(rider.transform.FindChild("Gunner").GetComponent<AICharacterControlRanged>().dead);
		Host.Collide(Find("Car"), rider.transform.FindChild("Gunner").gameObject, 6);
		Assert.True(rider.transform.FindChild("Gunner").GetComponent<AICharacterControlRanged>().dead);
		Assert.NotNull(gunner);
	}

	[Fact]
	public void TheSUVDiesOnceWithItsGunnerAndTheWaveClears()
	{
		StartGame();
		KillCharacters();
		WaitForWave(2);
		GameObject suv = Find("SUV(Clone)");
		// Wave 2 is the SUV at (0, 0.5, 40), with 50 health and its headlight on.
		Assert.Equal(new Vector3(0, 0.5f, 40).ToString(), suv.transform.position.ToString());
		Vector3 car = Find("Car").transform.position;
		float start = Vector3.Distance(Game.SUVStartTrans.position, car);
		Assert.Equal(50f, suv.GetComponent<CarAIControl>().health);
		Assert.True(suv.transform.FindChild("Headlight").gameObject.activeSelf);
		KillCharacters();
		Out.Clear();
		Run("frames 240");
		// After 240 frames it must be more than 10 units nearer the car than its start point is.
		Assert.True(Vector3.Distance(suv.transform.position, car) < start - 10, suv.transform.position.ToString());
		// The 4.9 hit does nothing and each hit at 20 takes 20, so 50 falls to 10 with time still
		// at full speed.
		Run("collide Car SUV(Clone) 4.9", "collide Car SUV(Clone) 20", "collide Car SUV(Clone) 20");
		Assert.Equal(10f, suv.GetComponent<CarAIControl>().health, 3);
		Assert.Equal(1, Time.timeScale);
		// Two more hits at 20 kill it; across the five hits only three suvImpact lines print,
		// suvsKilled stays 1, the gunner dies and every wave counter reaches 0.
		Run("collide Car SUV(Clone) 20", "collide Car SUV(Clone) 20");
		Assert.Equal(3, Count("sound: suvImpact"));
		Assert.Equal(1, Game.suvsKilled);
		Assert.True(suv.GetComponentInChildren<AICharacterControlRanged>().dead);
		Assert.Equal(3, Game.rangedKilled);
		Assert.Equal(0, Waves.enemyCounter);
		Assert.Equal(0, Waves.currSUV);
		Assert.Equal(0, Waves.currRanged);
		Assert.Equal(1, Count("sound: UI_WaveComplete"));
		Vector3 wreck = suv.transform.position;
		// The wreck stays put during the slow motion, and is destroyed within 600 frames of wave
		// 3, which holds one SUV.
		Run("frames 5");
		Assert.True(Time.timeScale < 1);
		Assert.Equal(wreck.ToString(), suv.transform.position.ToString());
		WaitForWave(3);
		Assert.Single(Living("SUV"));
		Run("frames 600");
		Assert.False(suv);

		// After game over, 70 frames of counting show 1 truck and 3 snipers.
		Game.updateDamage(100, Find("Car").transform);
		FramesUntil(0, () => Printed("HighestScore"));
		Run("send Summary StartSummaryStatsCounting", "frames 70");
		Assert.Equal("1", Get<UILabel>("SummaryTrucks").text);
		Assert.Equal("3", Get<UILabel>("SummarySnipers").text);
	}

	[Fact]
	public void WaveClearRunsSlowMotionThenTheBannerAndTheNextWave()
	{
		StartGame();
		// Health is lowered so the heal to 100 at wave 2 shows.
		Game.health = 50;
		KillCharacters();
		Assert.Equal(1, Count("sound: UI_WaveComplete"));
		// The clear pulls the camera offset to -8 and slows time to 0.25; once the banner shows,
		// time is 1 and the offset 0.
		Assert.Equal(-8, TopDownCamera.instance.customOff);
		FramesUntil(0, () => Time.timeScale == 0.25f);
		FramesUntil(0, () => GameObject.Find("WaveComplete"));
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(0, TopDownCamera.instance.customOff);
		Assert.True(Printed("sound: UI_CinematicImpact"));
		WaitForWave(2);
		Assert.True(Printed("'Wave 1 - Complete'"));
		Assert.Equal("2", Get<UILabel>("WaveNumber").text);
		Assert.False(GameObject.Find("WaveComplete"));
		Assert.Equal(100, Game.health);
		Assert.Equal(1f, Get<UITexture>("HealthBlue").fillAmount);
		Assert.Equal(4, Waves.enemyCounter);
	}

	[Fact]
	public void DeathFlingsAndPaintsTheCarKillsThoseNearAndEndsInTheSummary()
	{
		StartGame();
		GameObject[] melee = Living("Melee");
		// melee[0] is moved beside the car at (10, 0.5, 0), a melee is run over, then 100 damage
		// ends the game.
		Run("place Melee(Clone) 11 0.5 2", "frames 1");
		Run("collide Car Melee(Clone)#2 10");
		Game.updateDamage(100, Find("Car").transform);
		Assert.True(Game.gameOver);
		Assert.True(Find("Car").rigidbody.velocity.y > 0);
		Assert.All(CarColors, c => Assert.True(c.r >= 0.5f));
		Assert.Equal("Explosion(Clone)", Find("Car").transform.GetChild(Find("Car").transform.childCount - 1).name);
		// melee[0], beside the car, is dead, while melee[2], left at its spawn, lives.
		Assert.True(melee[0].GetComponent<AICharacterControlMelee>().dead);
		Assert.False(melee[2].GetComponent<AICharacterControlMelee>().dead);
		Assert.Equal(0f, Get<UITexture>("HealthBlue").fillAmount);

		// gameOverTimer counts 5 real seconds while time runs at endGameSlowMo.
		Run("frames 290");
		// HighestScore is not printed by frame 290 but is by frame 310, with timeScale then at
		// 0.001.
		Assert.False(Printed("HighestScore"));
		Run("frames 20");
		Assert.True(Printed("HighestScore"));
		Assert.Equal(0.001f, Time.timeScale, 4);
		Assert.True(Printed("page: kongregate.stats.submit(\"FurthestWaveReached\", 1)"));
		Assert.True(Printed("page: kongregate.stats.submit(\"CumulativeEnemiesKilled\", 2)"));
		Assert.True(Printed("sound: UI_GameOverPanel"));
		Assert.True(Printed("'Game - End Play'"));
		Assert.True(Printed("'Wave 1 - Failed'"));
		Assert.False(Get<Animator>("Summary").GetBool("PlayingGame"));
		// The thug label still reads 0, as counting has not begun.
		Assert.Equal("0", Get<UILabel>("SummaryThugs").text);
		int sparks = All<ParticleSystem>().Count(p => p.name == "Sparks(Clone)");
		// Damage after game over spawns no further sparks.
		Game.updateDamage(10, Find("Car").transform);
		Assert.Equal(sparks, All<ParticleSystem>().Count(p => p.name == "Sparks(Clone)"));
	}

	[Fact]
	public void SummaryCountsUpAndOffersReplayLinkAndReset()
	{
		StartGame();
		Run("collide Car Melee(Clone) 10");
		Game.updateDamage(100, Find("Car").transform);
		FramesUntil(0, () => Printed("HighestScore"));
		Run("send Summary StartSummaryStatsCounting", "frames 30");
		// After 30 frames of counting the score lies between 1 and 99; after 70 it reads the full
		// 100 of one kill.
		Assert.InRange(int.Parse(Get<UILabel>("SummaryScore").text), 1, 99);
		Run("frames 40");
		Assert.Equal("100", Get<UILabel>("SummaryScore").text);
		Assert.Equal("1", Get<UILabel>("SummaryThugs").text);
		Assert.Equal("1", Get<UILabel>("SummaryWave").text);

		// Replay sets PlayingGame true again, the URL button opens the page link, and ResetGame
		// restores timeScale 1 and requests level 1.
		Run("click ReplayButton");
		Assert.True(Printed("'Summary - Click - Replay'"));
		Assert.True(Printed("sound: UI_ButtonPlay"));
		Assert.True(Get<Animator>("Summary").GetBool("PlayingGame"));
		Run("click UrlButton");
		Assert.True(Printed("'Summary - Click - URL'"));
		Assert.True(Printed("page: window.open('http://www.movie-site.example','Movie Site')"));
		Run("send Summary ResetGame");
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Printed("level 1"));
	}

	[Fact]
	public void PauseStopsTimeUntilNoAndYesAbortsTheGame()
	{
		StartGame();
		// Pause clicks do nothing until EnablePauseButton; then the quit window reaches local zero
		// within 20 frames and time stops.
		Run("click PauseButton");
		Assert.Null(GameObject.Find("QuitWindow"));
		Run("send Summary EnablePauseButton", "click PauseButton", "frames 20");
		Assert.Equal(Vector3.zero.ToString(), Find("QuitWindow").transform.localPosition.ToString());
		Assert.Equal(0f, Time.timeScale);
		// No hides the window and restores time without ending the game; Yes ends it as an aborted
		// play.
		Run("click QuitNo", "frames 20");
		Assert.Null(GameObject.Find("QuitWindow"));
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Game.gameOver);

		Run("click PauseButton", "frames 20", "click QuitYes", "frames 20");
		Assert.True(Game.gameOver);
		FramesUntil(0, () => Printed("HighestScore"));
		Assert.True(Printed("'Game - Abort Play'"));
	}

	[Fact]
	public void TheQuitWindowHoldsTimeStillThroughSlowMotion()
	{
		StartGame();
		Run("send Summary EnablePauseButton", "frames 1");
		KillCharacters();
		// Pausing in the wave-clear slow motion holds time at 0 for 60 frames; after No it only
		// has to run again, not reach 1.
		Run("click PauseButton", "frames 60");
		Assert.Equal(0f, Time.timeScale);
		Run("click QuitNo", "frames 20");
		Assert.True(Time.timeScale > 0);
	}

	[Fact]
	public void AudioButtonMutesAndUnmutes()
	{
		StartGame();
		// Muting sets both flags, listener volume 0 and the off sprites, with no hover sound;
		// unmuting plays hover at volume 0.5.
		Run("click AudioButton");
		Assert.True(SoundController.IsMuteSfx);
		Assert.True(SoundController.IsMuteMusic);
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal("AudioOff", Get<SpriteRenderer>("AudioButton").sprite.name);
		Assert.Equal("AudioOffRollover", Get<UIButtonTapMessageProxy>("AudioButton").mArtRollover.name);
		Assert.False(Printed("sound: mouse_over"));
		Run("click AudioButton");
		Assert.False(SoundController.IsMuteSfx);
		Assert.Equal(1f, AudioListener.volume);
		Assert.Equal("AudioOn", Get<SpriteRenderer>("AudioButton").sprite.name);
		Assert.True(Printed("sound: mouse_over volume 0.5"));
	}
}
