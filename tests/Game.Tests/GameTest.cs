using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The game scene, started as the title's animation leaves it: intro camera, first wave.</summary>
public abstract class GameTest : SceneTest
{
	protected GameManager Game { get { return GameManager.instance; } }
	protected WaveManager Waves { get { return WaveManager.instance; } }

	protected void StartGame()
	{
		Load(1);
		Run("frames 1", "send Summary StartCameraAnimationToTopDown", "frames 1");
	}

	/// <summary>The living enemies under AICharacters, in spawn order.</summary>
	protected GameObject[] Living(string kind)
	{
		return Game.EnemyHolder.transform.Cast<Transform>().Select(t => t.gameObject)
			.Where(g => g.name.StartsWith(kind) && !dead(g)).ToArray();
	}

	static bool dead(GameObject g)
	{
		if (g.GetComponent<AICharacterControlMelee>()) return g.GetComponent<AICharacterControlMelee>().dead;
		if (g.GetComponent<AICharacterControlRanged>()) return g.GetComponent<AICharacterControlRanged>().dead;
		if (g.GetComponent<AICharacterControlShotgun>()) return g.GetComponent<AICharacterControlShotgun>().dead;
		return g.GetComponent<CarAIControl>().dead;
	}

	/// <summary>The car runs over every living character of the wave.</summary>
	protected void KillCharacters()
	{
		foreach (GameObject enemy in Living("").Where(g => !g.GetComponent<CarAIControl>()))
			Host.Collide(Find("Car"), enemy, 10);
	}

	/// <summary>Frames until the next wave has spawned.</summary>
	protected void WaitForWave(int wave)
	{
		FramesUntil(0, () => Waves.currentWave == wave);
	}

	protected Color[] CarColors { get { return Find("Body").GetComponent<MeshFilter>().mesh.colors; } }
}
