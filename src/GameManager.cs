/*
 * Holds the scene's shared game state behind the static instance set in Start, so other scripts
 * can reach it only after Start has run. Enemies are spawned under EnemyHolder, whose children are
 * later scanned for spawn spacing and for the blast when health reaches zero, and each spawn
 * raises WaveManager's enemy counter, which is checked when slow motion ends. Slow motion runs
 * through iTween value tweens that call tweenTimeScale on each step and, when returning to normal,
 * resetFixedDeltaTime at the end. Once gameOver is set, Update runs the end-game slow motion and
 * camera move, then shows a summary or reloads scene 0.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
	
	public static GameManager instance;
	
	// Scene indices of the build
	public enum LEVELS { GAMEPLAY = 1 }
	
	public int	 				score;
	public float 				time;
	
	public GameObject			car;
	public GameObject			EnemyHolder;
	
	public AudioSource			music;
	
	public Transform			SUVStartTrans;
	
	public float				slowSpeed;
	public float				slowTime;
	/// <summary>
	/// Counts down the current slow-motion burst and restarts from slowTime each time a burst ends.
	/// </summary>
	private float				slowTimer;
	public bool					slowMo = false;
	
	public GameObject 			bottomBorder;
	
	/// <summary>
	/// GetSpawnLoc uses the z range as is but only the x ends, placing enemies in a 10-unit strip
	/// on the side away from the car.
	/// </summary>
	public float                SpawnDistanceMinX = -45;
	public float                SpawnDistanceMaxX = 45;
	public float                SpawnDistanceMinZ = -45;
	public float                SpawnDistanceMaxZ = 45;
	
	public float 				maxHealth = 100;
	
	public float 				gameOverTimer = 5;
	public float 				endGameSlowMo = 0.001f;
	public float 				resolveTimerAmount = 5;
	
	public Transform			endGameCameraPos;
	public GameObject 			mainCam;
	
	public int 					thugsKilled, shotgunnersKilled, rangedKilled, suvsKilled;
	
	[Space(20)] public bool PREFABS________________________________________________;
	public GameObject			bloodSplatter;
	public GameObject			bloodSplatterSmall;
	public GameObject			rangedEnemy;
	public GameObject			meleeEnemy;
	public GameObject			shotgunEnemy;
	public GameObject			SUV;
	public GameObject			sparks;
	public GameObject			explosion;	
	
	private bool				firstSUV = true;
	public bool					gameOver;
	
	public float				health;
	
	private bool				isPaused = false;
	private float 				startDelay = 0.2f;
	private bool 				slowMoEndGame, reachedEndCameraPos;
	
	private Vector3				spawnLoc;
	
	[Space(20)] public bool OptimizationObjects_______________________;
	public bool					isLowEnd;
	public MirrorReflection 	MRScript;
	public GameObject 			headLightsGO;
	
	float 						resolveTimer;
	
	/// <summary>
	/// If true/default, upon game completion, a summary of the session play
	/// is displayed to the player
	/// </summary>
	private static bool OPTION_DISPLAY_SUMMARY = true;

	// Use this for initialization
	void Start () {
		
		firstSUV	= true;
		instance 	= this;
		
		health 		= maxHealth;
		slowTimer	= slowTime;
		
		Application.ExternalCall("kongregate.stats.submit", "GamesStarted", 1);
		
		
		// The stored flag is inverted here because toggleLowEnd inverts it again before saving and
		// applying it, so the saved setting ends up in effect.
		isLowEnd = PlayerPrefs.GetInt("isLowEnd",0) == 0 ? false : true;
		isLowEnd = !isLowEnd;
		toggleLowEnd();
		
	}
	
	// Update is called once per frame
	void Update () {
		
		checkForLowEnd();
	
		// This timer is private and only lowered here, so from the first frame it stays below zero
		// and the sweep below runs on every frame.
		resolveTimer -= Time.deltaTime;
	
		if(resolveTimer < 0)
		{
			foreach (GameObject g in GameObject.FindGameObjectsWithTag("Dangerous"))
			{
				// An enemy tagged Dangerous that fell below y -350 or left the ±50 square on x or
				// z is killed as if hit by the car, unless it is already dead.
				if (g.transform.position.y < -350 || g.transform.position.x > 50 || g.transform.position.x < -50 || g.transform.position.z > 50 || g.transform.position.z < -50)
				{
					if(g.GetComponent<AICharacterControlMelee>() && !g.GetComponent<AICharacterControlMelee>().dead)
						g.GetComponent<AICharacterControlMelee>().impactWithCar();
					else if(g.GetComponent<AICharacterControlShotgun>() && !g.GetComponent<AICharacterControlShotgun>().dead)
						g.GetComponent<AICharacterControlShotgun>().impactWithCar();
					else if(g.GetComponent<AICharacterControlRanged>() && !g.GetComponent<AICharacterControlRanged>().dead)
						g.GetComponent<AICharacterControlRanged>().impactWithCar(true);
				}
			}
		}
		
		// The burst is measured in scaled time, so with slowSpeed 0.5 and slowTime 1 it lasts
		// about two real seconds before time is tweened back to 1 over half a second.
		if(slowMo && !gameOver)
		{
			slowTimer -= Time.deltaTime;
			
			if(slowTimer < 0)
			{
				iTween.ValueTo(gameObject, iTween.Hash("from", slowSpeed, "to", 1, "time", 0.5f, "onupdate", "tweenTimeScale", "onupdatetarget", gameObject, "oncomplete", "resetFixedDeltaTime", "oncompletetarget", gameObject) );
			
				slowMo 		= false;
				slowTimer 	= slowTime;
				
				// Undoes the -8 camera offset that SlowMo applied.
				if(TopDownCamera.instance)
					TopDownCamera.instance.customOff = 0;
			}
		}
		
		
		if(slowMoEndGame)
		{
			mainCam.transform.LookAt(car.transform.position + new Vector3(0,-2,0));
			
			if(Vector3.Distance(mainCam.transform.position , endGameCameraPos.position) < 0.05f)
				reachedEndCameraPos = true;
			
			if(reachedEndCameraPos)
			{
				if(!SoundManager.instance.audio.isPlaying)
				{
				
					Debug.Log("PLAY");
					SoundManager.instance.audio.Play();	
				}
				
				// Orbits 0.05 degrees per frame about the vertical axis through the car.
				mainCam.transform.RotateAround(car.transform.position, new Vector3(0, 1, 0), 0.05f);
			}
			else
			{
				// Caps the end camera target at height 5 before moving toward it.
				if(endGameCameraPos.position.y > 5)
					endGameCameraPos.position = new Vector3(endGameCameraPos.position.x, 5, endGameCameraPos.position.z);
				
				// The factor barely depends on the frame: with time scaled to 0.001, a 20 ms frame
				// gives deltaTime 0.00002, so each frame covers about 10% of the remaining gap
				// until it is within 0.05 units.
				mainCam.transform.position = Vector3.Lerp(mainCam.transform.position, endGameCameraPos.position, 0.1f - (2 * Time.deltaTime));
			}
			
			slowTimer -= Time.deltaTime;
			
			if(slowTimer <0)
				slowTimer = slowTime;
		}
		
		
		if(gameOver)
		{
			// The summary or level reload fires once, on the frame the timer first drops below
			// zero, and the timer is never reset. It counts real seconds, as time is slowed.
			if(gameOverTimer > 0)
			{
				// EndGameSlowMo sets slowMoEndGame, so it runs only on the first game-over frame.
				if(!slowMoEndGame)
					EndGameSlowMo();
				
				gameOverTimer -= Time.unscaledDeltaTime;
				
				if(gameOverTimer < 0)
				{
					if(OPTION_DISPLAY_SUMMARY)
                    {
     
                        SummaryStats result = new SummaryStats(0,0,0,0,0,0);
                        // Post-decrement: the summary takes the current wave, say 4, and
                        // WaveManager is left at 3, so the FurthestWaveReached value below adds 1
                        // back and reports 4.
                        result.mStatWave = WaveManager.instance.currentWave--;
                        result.mStatScore = ComboManager.instance.score;
                        result.mStatThug = thugsKilled;
                        result.mStatGunner = rangedKilled;
                        result.mStatTruck = suvsKilled;
                        result.mStatPostDeathKills = shotgunnersKilled;

						// Sends stats to the hosting web page through a JavaScript call.
						Application.ExternalCall("kongregate.stats.submit", "FurthestWaveReached", WaveManager.instance.currentWave+1);
						Application.ExternalCall("kongregate.stats.submit", "HighestScore", result.mStatScore);
						Application.ExternalCall("kongregate.stats.submit", "CumulativeEnemiesKilled", (result.mStatThug+result.mStatGunner+result.mStatTruck+result.mStatPostDeathKills));
		
                        UISummaryManager.DisplaySummary(result);
                    } 
                    else
                    {
                        Application.LoadLevel(0);
                    }

				}
			}
		}
		
	}
	
	/// <summary>
	/// Flips the flag, saves it as 1 or 0, and switches the mirror reflection script and
	/// headlights, including those of every SUV-tagged object already in the scene; SpawnEnemy
	/// applies the same setting to cars spawned later.
	/// </summary>
	void toggleLowEnd()
	{
		isLowEnd = !isLowEnd;
		PlayerPrefs.SetInt("isLowEnd",(isLowEnd ? 1 : 0));
		
		MRScript.enabled = !isLowEnd;
		
		headLightsGO.SetActive(!isLowEnd);
		
		foreach(GameObject g in GameObject.FindGameObjectsWithTag("SUV"))
		{
			g.transform.FindChild("Headlight").gameObject.SetActive(!isLowEnd);
		}
		
		
	}
	
	void checkForLowEnd()
	{
		if(Input.GetKeyDown(KeyCode.Y))
		{
			toggleLowEnd();
		}
	}
	
	/// <summary>
	/// Called by iTween when the return to normal speed finishes: restores the 0.02 second physics
	/// step that tweenTimeScale changed, and shows the wave-complete message if no counted enemies
	/// remain.
	/// </summary>
	public void resetFixedDeltaTime()
	{
		Time.fixedDeltaTime = 0.02f;
		
		if(WaveManager.instance.enemyCounter == 0)
		{
			UISummaryManager.DisplayWaveCompleteMessage();
		}
	}
	
	public void SpawnEnemy(GameObject enemy)
	{
        // Writes the chosen position into the spawnLoc field, which Instantiate reads next.
        GetSpawnLoc(enemy);
		
		GameObject en = (GameObject)Instantiate(enemy, spawnLoc, Quaternion.identity);
		// Parenting under EnemyHolder makes the new enemy count in the spacing check of
		// GetSpawnLoc and the blast check of updateDamage.
		en.transform.parent = EnemyHolder.transform;
		
		// Only the first car enemy spawned by this manager gets its health set to 50.
		if(firstSUV && en.GetComponent<CarAIControl>())
		{
			firstSUV = false;
			en.GetComponent<CarAIControl>().health = 50;
		}
		
		if(en.GetComponent<CarAIControl>())
			en.transform.FindChild("Headlight").gameObject.SetActive(!isLowEnd);
		
        WaveManager.instance.enemyCounter++;
		
	}
	
	void GetSpawnLoc(GameObject enemy)
	{
		// The loop repeats until the candidate is at least 2 units from every existing enemy. Car
		// enemies try the fixed start point first and, while an enemy stands there, take the
		// strip too.
		bool foundSpawn = false;
		bool triedSUVStart = false;
		
        while (!foundSpawn)
		{
			
			spawnLoc.y = 0.5f;
            spawnLoc.z = Random.Range(SpawnDistanceMinZ, SpawnDistanceMaxZ);
			
			// The strip lies opposite the car: with default bounds, a car at x 12 gives x between
			// -45 and -35, and a car at x -3 gives x between 35 and 45.
			if(car.transform.position.x >= 0)
            	spawnLoc.x = SpawnDistanceMinX + Random.Range(0.0f, 10.0f);
			
			else
				spawnLoc.x = SpawnDistanceMaxX + Random.Range(-10.0f, 0.0f);
			
			if(enemy.GetComponent<CarController>() && !triedSUVStart)
			{
				spawnLoc = SUVStartTrans.position;
				triedSUVStart = true;
			}			
			
			foundSpawn = true;
			
			// Any existing enemy closer than 2 units rejects the candidate, and the loop draws a
			// new one.
			foreach(Transform child in EnemyHolder.transform)
			{
				if (Vector3.Distance(spawnLoc, child.position) < 2)
				{
					foundSpawn = false;
				}
			}
		}
	}
	
	/// <summary>
	/// Only the upper bound is enforced; with maxHealth 100, health 90 plus 25 gives 100.
	/// </summary>
	public void updateHealth(float _heal)
	{
		health += _heal;
		
		health = Mathf.Min(health, maxHealth);
		
		UIManager.instance.UpdateDamage(health, false);
	}
	
	/// <summary>
	/// Ignored after game over. Sparks appear at a melee attacker's bat, otherwise above the car
	/// with a bullet-strike sound, and are removed after 2 seconds; health is clamped at 0, and
	/// reaching it starts the game-over sequence.
	/// </summary>
	public void updateDamage(float damage, Transform trans)
	{
		if(gameOver)
			return;
		
		GameObject g;
		
		if(trans.GetComponent<AICharacterControlMelee>())
		{
			g = (GameObject)Instantiate(sparks, (trans.gameObject.GetComponent<AICharacterControlMelee>().bat.transform.position), Quaternion.identity);
			g.transform.LookAt(trans);
			Destroy(g, 2);
			
			
		}
		else
		{
			g = (GameObject)Instantiate(sparks, (instance.car.transform.position+ new Vector3(0, 2, 0)), Quaternion.identity);
			g.transform.LookAt(trans);
			SoundManager.instance.PlaySoundRandomPitch(SoundManager.instance.bulletStrikingCar1, SoundManager.instance.carBulletSource);
			Destroy(g, 2);
		}
		
		health -= damage;
		
		health = Mathf.Max(0, health);
		
		UIManager.instance.UpdateDamage(health, false);
		
		if(health <= 0)
		{
			car.rigidbody.AddForce(Vector3.up * 200);
			CarPainter.instance.TrashCarColor();
			
			// Update picks up this flag on its next frame to start the end-game slow motion and
			// timer.
			gameOver = true;
			
			// Pulls the end camera target inward, e.g. x 45 becomes 15.
			if(endGameCameraPos.position.x > 40)
				endGameCameraPos.position += new Vector3(-30, 0,0 );
			
			GameObject g1 = (GameObject)Instantiate(explosion, (car.transform.position + new Vector3(0,0,0)), transform.rotation);
			g1.transform.parent = car.transform;
			
			// Melee and ranged enemies within 5 units of the car when it dies are killed by the
			// blast.
			foreach(Transform child in EnemyHolder.transform)
			{
				if(Vector3.Distance(child.position, car.transform.position) < 5)
				{
					if(child.GetComponent<AICharacterControlMelee>())
					{
						child.GetComponent<AICharacterControlMelee>().impactWithCar();
					} 
					else if(child.GetComponent<AICharacterControlRanged>())
					{
						child.GetComponent<AICharacterControlRanged>().impactWithCar(true);
					}
				}
			}
			
		}
	}
	
	void fadePitch(float value)
	{
		music.pitch = value;
	}
	
	/// <summary>
	/// Tweens time from 1 to endGameSlowMo over 0.25 seconds, then detaches the camera and its
	/// target and disables the Animator and TopDownCamera, so only Update's end-game code moves the
	/// camera in world space.
	/// </summary>
	public void EndGameSlowMo()
	{
		slowMoEndGame = true;
		Debug.Log("WTF");
	
		iTween.ValueTo(gameObject, iTween.Hash("from", 1, "to", endGameSlowMo, "time", 0.25f, "onupdate", "tweenTimeScale", "onupdatetarget", gameObject) );
	
		endGameCameraPos.parent = null;
		mainCam.transform.parent = null;
		
		
		
		if(mainCam.GetComponent<Animator>())
			mainCam.GetComponent<Animator>().enabled = false;
		
		if(TopDownCamera.instance)
			TopDownCamera.instance.enabled = false;
	}
	
	/// <summary>
	/// Does nothing after game over; otherwise tweens time down to slowSpeed, sets the camera
	/// offset to -8 and plays the start sound, while Update ends the burst.
	/// </summary>
	public void SlowMo()
	{
		if(gameOver)
			return;
		
		slowMo = true;
		
		iTween.ValueTo(gameObject, iTween.Hash("from", 1, "to", slowSpeed, "time", 0.25f, "onupdate", "tweenTimeScale", "onupdatetarget", gameObject) );
		
		if(TopDownCamera.instance)
			TopDownCamera.instance.customOff = -8;
		
		SoundController.playSoundID(SoundMap.SoundID.SlowMotionStart);
	}
	
	/// <summary>
	/// Skipped while the quit confirmation is shown, so tween steps then leave time untouched. The
	/// physics step follows the scaled deltaTime, and every audio source except those named
	/// SoundManager or AudioSourceSfx gets pitch equal to the time scale, e.g. 0.5 plays an octave
	/// lower.
	/// </summary>
	void tweenTimeScale(float value)
	{
        if (UISummaryManager.Instance.mQuitConfirmDisplayed)
        {
            return;
        }

		Time.timeScale 			= value;		
		Time.fixedDeltaTime 	= Time.deltaTime;
		
		foreach (AudioSource asource in FindObjectsOfType (typeof(AudioSource)))
		{
		    if(asource.transform.name != "SoundManager" && asource.transform.name != "AudioSourceSfx")
				asource.pitch = Time.timeScale;
		}
		
	}
	
	public void UpdateTime(int timeAdded)
	{
		time += timeAdded;
	}
	
	
}
