/*
 * Each test starts the game, takes a living enemy of one kind, drives it with scene commands and
 * checks the car's health, printed sound lines and, for gunners, the spawned Bullet and its owner.
 * Every expected health is 100 less one hit: 10 for a melee blow, the set damage of 12 for a
 * ranged shot, 15 for a shotgun bullet.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 7-9: the enemies' own behaviour, and bullets reaching the car.
public class EnemyTests : GameTest
{
	[Fact]
	public void MeleeCarriesOneWeaponWalksToTheCarAndHitsIt()
	{
		StartGame();
		GameObject melee = Living("Melee")[0];
		AICharacterControlMelee ai = melee.GetComponent<AICharacterControlMelee>();
		// Two unequal bools mean exactly one of pipe and bat is active.
		Assert.NotEqual(ai.pipe.activeSelf, ai.bat.activeSelf);
		Transform car = Find("Car").transform;
		float before = Vector3.Distance(melee.transform.position, car.position);
		Run("frames 60");
		// Over 60 frames the melee closes about 2.8 units on the car, compared to one decimal.
		Assert.Equal(before - 2.8f, Vector3.Distance(melee.transform.position, car.position), 1);

		Run("send Melee(Clone) Fire");
		Assert.Equal(90f, Game.health);
		Assert.True(Printed("sound: meleeAttack"));
		Assert.Equal(ai.bat.transform.position.ToString(), Find("Sparks(Clone)").transform.position.ToString());
		Assert.False(Printed("sound: bulletStrikingCar"));
	}

	[Fact]
	public void RangedShotAlongItsSightLineDamagesTheCarByItsDamage()
	{
		StartGame();
		GameObject ranged = Living("Ranged")[0];
		ranged.GetComponent<AICharacterControlRanged>().damage = 12;
		Run("frames 13", "send Ranged(Clone) Fire");
		Assert.True(Printed("sound: gunShotClip"));
		Bullet bullet = Get<Bullet>("Bullet");
		Assert.Same(ranged, bullet.owner);
		Vector3 toCar = Find("Car").transform.position - ranged.transform.position;
		Assert.True(Vector3.Dot(bullet.rigidbody.velocity, toCar) > 0);

		Run("trigger Bullet Car");
		Assert.Equal(88f, Game.health);
		Assert.True(Printed("sound: bulletStrikingCar"));
		// The blue bar's fill follows health out of 100: 88 gives 0.88.
		Assert.Equal(0.88f, Get<UITexture>("HealthBlue").fillAmount, 3);
		Run("frames 1");
		Assert.Null(GameObject.Find("Bullet"));
	}

	[Fact]
	public void RangedAimsAndFiresOnlyInItsAimingPhase()
	{
		StartGame();
		AICharacterControlRanged ranged = Living("Ranged")[0].GetComponent<AICharacterControlRanged>();
		ranged.idleProbability = -1;
		Run("frames 180");
		Out.Clear();
		Run("frames 300");
		// At idleProbability -1 no shot is heard over 300 frames; raised to 2, it fires within 200
		// and ends with no target.
		Assert.False(Printed("sound: gunShotClip"));
		ranged.idleProbability = 2;
		Run("frames 200");
		Assert.True(Printed("sound: gunShotClip"));
		Assert.Null(ranged.target);
	}

	[Fact]
	public void ShotgunFiresEveryTwoSecondsWithinRangeAndItsBulletHurts()
	{
		StartGame();
		GameObject shotgun = Living("Shotgun")[0];
		shotgun.GetComponent<AICharacterControlShotgun>().idleProbability = -1;
		Living("Ranged")[0].GetComponent<AICharacterControlRanged>().idleProbability = -1;
		Run("frames 240");
		Assert.False(Printed("sound: shotGunClip"));

		Vector3 at = shotgun.transform.position + new Vector3(5, 0, 0);
		Run("place Car " + at.x + " 0.5 " + at.z, "frames 150");
		int shots = Count("sound: shotGunClip");
		// With the car 5 units off along x, one or two shots come in 150 frames, then 4 to 6 more
		// over 600.
		Assert.InRange(shots, 1, 2);
		Run("frames 600");
		Assert.InRange(Count("sound: shotGunClip") - shots, 4, 6);
		Run("send Shotgun(Clone) Fire");
		Assert.Same(shotgun, Get<Bullet>("Bullet").owner);
		Run("trigger Bullet Car");
		Assert.Equal(85f, Game.health);
	}
}
