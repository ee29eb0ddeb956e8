/*
 * Checks world behaviour in the game scene: car paint from limb hits, rain and blood on the floor,
 * the top-down and mirror cameras, the low-end toggle, bullets and kill zones. Most tests start a
 * game, send collisions, triggers and messages through Run, and then inspect mesh colours,
 * positions and active flags.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 20-23: the car's paint, the floor, cameras and low-end mode, bullets and kill zones.
public class WorldTests : GameTest
{
	[Fact]
	public void LimbHitsPaintTheCarAndSplatterUnlessLowEnd()
	{
		StartGame();
		Assert.All(CarColors, c => Assert.Equal(0f, c.r));
		Run("collide Car Hips 5");
		Assert.Contains(CarColors, c => c.r > 0);
		Assert.Single(All<ParticleSystem>(), p => p.name == "BloodSplatterSmall(Clone)");
		// Key Y switches to low-end mode, after which a second limb hit adds no new splatter.
		Run("key Y", "collide Car Hips 5");
		Assert.Single(All<ParticleSystem>(), p => p.name == "BloodSplatterSmall(Clone)");
	}

	[Fact]
	public void PaintLandsAtTheHitOnARaisedBodyAndOnTheGlass()
	{
		StartGame();
		Mesh body = Find("Body").GetComponent<MeshFilter>().mesh;
		// The body mesh is shifted up by one unit before painting. The expected index lists show
		// that exactly one vertex on the body and one on the glass take colour from this hit.
		body.vertices = System.Array.ConvertAll(body.vertices, v => v + Vector3.up);
		// the car stands at (10, 0.5, 0): the hit is over the body's and the glass's +x +z corners
		CarPainter.instance.PaintVertexColorsWithParams(new Vector3(11, 1.5f, 1), 0.2f, 1);
		System.Func<Color[], int[]> painted = colors => Enumerable.Range(0, colors.Length).Where(i => colors[i].r > 0).ToArray();
		Assert.Equal(new[] { 24 }, painted(CarColors));
		Assert.Equal(new[] { 8 }, painted(Find("Glass").GetComponent<MeshFilter>().mesh.colors));
	}

	[Fact]
	public void RainPaintsTheFloorAndPuddlesDrift()
	{
		Load(1);
		Run("frames 1");
		FloorScript floor = FloorScript.instance;
		// The floor starts with five puddles and no blue. After 30 frames rain has coloured it,
		// and after 280 more each puddle has moved between 5 and 10 units on both x and z.
		Assert.Equal(5, floor.waterLocations.Count);
		Assert.All(floor.floor.mesh.colors, c => Assert.Equal(0f, c.b));
		List<Vector3> before = new List<Vector3>(floor.waterLocations);
		Run("frames 30");
		Assert.Contains(floor.floor.mesh.colors, c => c.b > 0);
		Run("frames 280");
		for (int i = 0; i < 5; i++)
		{
			Assert.InRange(System.Math.Abs(floor.waterLocations[i].x - before[i].x), 5f, 10f);
			Assert.InRange(System.Math.Abs(floor.waterLocations[i].z - before[i].z), 5f, 10f);
		}
	}

	[Fact]
	public void BloodParticlesPaintTheFloorAndItsTriggerRemovesWhatEnters()
	{
		StartGame();
		FloorScript floor = FloorScript.instance;
		Vector3 car = Find("Car").transform.position;
		float before = floor.GetVertexColorAtPosition(car);
		Run("send Floor OnParticleCollision Car");
		// A particle collision message naming the car raises the floor's colour value at the car's
		// position.
		Assert.True(floor.GetVertexColorAtPosition(car) > before);

		GameObject melee = Living("Melee")[0];
		Run("trigger Melee(Clone) Floor");
		// An enemy entering the floor trigger is deactivated at once and destroyed by the next
		// frame.
		Assert.False(melee.activeSelf);
		Run("frames 1");
		Assert.False(melee);
	}

	[Fact]
	public void TopDownCameraFollowsTheCarOnceInControlHigherWithSpeed()
	{
		Load(1);
		Run("frames 10");
		Transform cam = Find("MainCamera").transform;
		// Before control, the camera holds its start position. After the top-down animation it
		// tracks the car's x and z, and a speed of 30 raises it from about -14.5 to between -1 and
		// 0.
		Assert.Equal("(10, -14.5, 0)", cam.position.ToString());
		Run("send Summary StartCameraAnimationToTopDown", "place Car 3 0.5 7", "frames 30");
		Assert.Equal(3f, cam.position.x, 3);
		Assert.Equal(7f, cam.position.z, 3);
		Assert.InRange(cam.position.y, -15f, -14f);
		Find("Car").rigidbody.velocity = new Vector3(0, 0, 30);
		Run("frames 200");
		Assert.InRange(cam.position.y, -1f, 0f);

		Transform mirror = Find("MirrorCamera").transform;
		// A negative m00 flips the mirror camera's image horizontally. Its local position negates
		// the car's x and offset z, and its y depends linearly on the main camera's height.
		Assert.Equal(-1f, mirror.camera.projectionMatrix.m00);
		Assert.Equal(new Vector3(-3, -88.5f - 1.05f * cam.localPosition.y, -(7 - 0.5f)).ToString(), mirror.localPosition.ToString());
	}

	[Fact]
	public void KeyYTogglesLowEndEverywhereAndSavesIt()
	{
		StartGame();
		Game.SpawnEnemy(Game.SUV);
		Transform headlight = Find("SUV(Clone)").transform.FindChild("Headlight");
		Assert.True(headlight.gameObject.activeSelf);
		// Y sets low-end mode, disables MRScript, the global headlights and each spawned enemy's
		// headlight, and stores 1. The reload reads the 1 back, and a second Y re-enables MRScript
		// and stores 0.
		Run("key Y");
		Assert.True(Game.isLowEnd);
		Assert.False(Game.MRScript.enabled);
		Assert.False(Game.headLightsGO.activeSelf);
		Assert.False(headlight.gameObject.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("isLowEnd"));
		Run("load 1", "frames 1");
		Assert.True(Game.isLowEnd);
		Run("key Y");
		Assert.True(Game.MRScript.enabled);
		Assert.Equal(0, PlayerPrefs.GetInt("isLowEnd"));
	}

	[Fact]
	public void BulletsPassUnderCollidersAndKillZonesRemoveWhatFalls()
	{
		StartGame();
		Run("send Ranged(Clone) Fire");
		GameObject wall = new GameObject("Wall");
		wall.transform.parent = new GameObject("Colliders").transform;
		wall.AddComponent<BoxCollider>();
		// A bullet passes through a trigger under the Colliders object but is removed at the
		// bottom border.
		Run("trigger Bullet Wall", "frames 1");
		Assert.True(GameObject.Find("Bullet"));
		Run("trigger Bullet BottomBorder", "frames 1");
		Assert.False(GameObject.Find("Bullet"));

		GameObject melee = Living("Melee")[0];
		// Enemies touching a kill zone are destroyed within a frame, and the border collider stays
		// enabled.
		Run("collide Melee(Clone) KillZone 1", "frames 1");
		Assert.False(melee);
		Game.SpawnEnemy(Game.SUV);
		Run("collide SUV(Clone) KillZone 1", "frames 1");
		Assert.Null(GameObject.Find("SUV(Clone)"));
		Assert.True(Find("BottomBorder").collider.enabled);

		// A kill's blood splatter outlasts 115 frames and is gone 10 frames later. The car itself
		// in a kill zone loads level 0.
		Run("collide Car Melee(Clone) 10", "frames 115");
		Assert.True(GameObject.Find("BloodSplatter(Clone)"));
		Run("frames 10");
		Assert.False(GameObject.Find("BloodSplatter(Clone)"));
		Run("collide Car KillZone 1");
		Assert.True(Printed("level 0"));
	}
}
