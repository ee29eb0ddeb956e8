/*
 * Spawns enemies through GameManager wave by wave, keeping each type under a cap. SpawnFirstWave
 * or StartNextWave records the size of the wave at currentWave in totalEnemies, advances
 * currentWave and calls SpawnWave. SpawnWave spawns from the remaining counts of waves[currentWave
 * - 1] and decrements them, and Update repeats it every spawnWaveTimer seconds.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Per-type enemy counts for one wave. SpawnWave decrements them in place, so they hold how many of
/// each type are still to spawn.
/// </summary>
[System.Serializable]
public class Wave {
	public int numOfMelee;
	public int numOfRange;
	public int numOfShotgun;
	public int numOfSUV;
}

public class WaveManager : MonoBehaviour {

	public static WaveManager instance;

	public Wave[] waves;
	
	/// <summary>
	/// One past the index of the wave in play, and 0 before the first wave.
	/// </summary>
	public int currentWave = 0;
	public int enemyCounter = 0;
	public int totalEnemies;

	/// <summary>
	/// SpawnWave raises these as it spawns and compares them with the caps below.
	/// </summary>
	public int currMelee = 0;
	public int currShotgun = 0;
	public int currRanged = 0;
	public int currSUV = 0;

	public int meleeCount = 10;
	public int shotgunCount = 10;
	public int rangedCount = 7;
	public int suvCount = 1;

	public float waveDisplayTimer = 4;
	public float spawnWaveTimer = 5;

	private float spawnTimer = 0.0f;
	private bool firstWaveSpawned = false;

	private float timer = 0.0f;
	// Use this for initialization
	void Start () {
		instance = this;

		timer = waveDisplayTimer;

		spawnTimer = spawnWaveTimer;
	}
	
	// Update is called once per frame
	void Update () {

		if(GameManager.instance.gameOver)
		{
			return;
		}

		spawnTimer -= Time.deltaTime;

		// Once the first wave has spawned, the enemies that the caps held back are topped up every
		// spawnWaveTimer seconds.
		if(spawnTimer < 0 && firstWaveSpawned)
		{
			SpawnWave();
			spawnTimer = spawnWaveTimer;
		}
		
	}

	public void SpawnFirstWave()
	{
		timer = waveDisplayTimer;
		
		currentWave = 0;

		totalEnemies = waves[currentWave].numOfMelee + waves[currentWave].numOfRange + waves[currentWave].numOfShotgun + waves[currentWave].numOfSUV;

		currentWave++;

		SpawnWave();
		
		// Slows every first-wave enemy that has a ThirdPersonCharacter to a move speed multiplier
		// of 0.8.
		foreach(Transform t in GameManager.instance.EnemyHolder.transform)
		{
			if(t.GetComponent<ThirdPersonCharacter>())
			{
				t.GetComponent<ThirdPersonCharacter>().moveSpeedMultiplier = 0.8f;
			}
		}
		firstWaveSpawned = true;
	}

	public void StartNextWave()
	{
		// Past the last wave, one random wave is appended, which makes index currentWave valid
		// when it equals the old length. Integer Random.Range excludes its maximum, so currentWave
		// 10 gives melee 2-19, shotgun 2-9, ranged 1-2 and one SUV.
		if(currentWave >= waves.Length)
		{
			List<Wave> newWaveList = new List<Wave>();
			newWaveList.AddRange(waves);
			Wave newWave = new Wave();	
			newWave.numOfMelee = Random.Range((currentWave+1)/4, currentWave*2);		
			newWave.numOfShotgun = Random.Range((currentWave+1)/4, currentWave);			
			newWave.numOfRange = Random.Range((currentWave+1)/6, currentWave/3);		
			newWave.numOfSUV = Random.Range(1, (currentWave/10) + 1);
			newWaveList.Add(newWave);
			waves = newWaveList.ToArray();
			newWaveList.Clear();
		}
		
		//recover health
		GameManager.instance.updateHealth(GameManager.instance.maxHealth);
		
		//set total enemies
		totalEnemies = waves[currentWave].numOfMelee + waves[currentWave].numOfRange + waves[currentWave].numOfShotgun + waves[currentWave].numOfSUV;
		
		currentWave++;

		// spawn wave
		spawnTimer = spawnWaveTimer;
		SpawnWave();


	}

	void SpawnWave()
	{

		// The bound, 30 minus the spawned total, is re-read on each pass, so it shrinks as spawns
		// add to that total. Melee is tried twice per pass.
		for(int i=0; i<30-(currMelee+currShotgun+currRanged+currSUV); i++)
		{
			if(waves[currentWave - 1].numOfMelee > 0 && currMelee < meleeCount)
			{
				GameManager.instance.SpawnEnemy(GameManager.instance.meleeEnemy);
				currMelee++;
				waves[currentWave - 1].numOfMelee -= 1;
			}
			
			if(waves[currentWave - 1].numOfMelee > 0 && currMelee < meleeCount)
			{
				GameManager.instance.SpawnEnemy(GameManager.instance.meleeEnemy);
				currMelee++;
				waves[currentWave - 1].numOfMelee -= 1;
			}
			
			if(waves[currentWave - 1].numOfRange > 0 && currRanged < rangedCount)
			{
				GameManager.instance.SpawnEnemy(GameManager.instance.rangedEnemy);
				currRanged++;
				waves[currentWave - 1].numOfRange -=1;
			}
			
			//spawn shotgun
			if(waves[currentWave - 1].numOfShotgun > 0 && currShotgun < shotgunCount)
			{
				GameManager.instance.SpawnEnemy(GameManager.instance.shotgunEnemy);
				currShotgun++;
				waves[currentWave - 1].numOfShotgun -= 1;
			}
			
			//spawn SUV
			if(waves[currentWave - 1].numOfSUV > 0 && currSUV < suvCount)
			{
				GameManager.instance.SpawnEnemy(GameManager.instance.SUV);
				currSUV++;
				waves[currentWave - 1].numOfSUV -= 1;
			}
		}
	}
}
