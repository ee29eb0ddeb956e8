/*
 * Plays one-shot audio clips on a given AudioSource. PlaySoundRandomPitch gives chosen clips a
 * random volume and pitch from per-clip ranges and, for some families, a random pick among
 * variants. instance is set in Start, so other code can reach this component through
 * SoundManager.instance only after Start has run. PlaySoundRandomPitch plays nothing once
 * GameManager.instance reports gameOver.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
public static SoundManager instance;
	public AudioClip hoodImpactClip1;
	public AudioClip hoodImpactClip2;
	public AudioClip hoodImpactClip3;
	
	/// <summary>
	/// Each Vector2 range holds the minimum in x and the maximum in y for Random.Range.
	/// </summary>
	public Vector2 hoodImpactPitch;
	public Vector2 hoodImpactVol;
	
	public AudioClip shotGunClip;
	public Vector2 shotGunPitch;
	public Vector2 shotGunVol;
	
	
	public AudioClip gunShotClip;
	public Vector2 gunShotPitch;
	public Vector2 gunShotVol;
	
	public AudioClip suvGunShot1;
	public Vector2 suvGunShotPitch;
	public Vector2 suvGunShotVol;
	
	public AudioClip bloodBurst1;
	public AudioClip bloodBurst2;
	
	
	public AudioClip meleeAttack1;
	public AudioClip meleeAttack2;
	public AudioClip meleeAttack3;
	public Vector2 meleeAttackPitch;
	public Vector2 meleeAttackVol;
	
	public AudioClip barrelImpact1;
	public AudioClip barrelImpact2;
	public AudioClip barrelImpact3;
	public Vector2 barrelImpactPitch;
	public Vector2 barrelImpactVol;
	
	public AudioClip bulletStrikingCar1;
	public AudioClip bulletStrikingCar2;
	public AudioClip bulletStrikingCar3;
	public AudioClip bulletStrikingCar4;
	public Vector2 bulletStrikingCarPitch;
	public Vector2 bulletStrikingCarVol;
	
	public AudioClip carHittingWallFast;
	public Vector2 carHittingWallFastPitch;
	public Vector2 carHittingWallFastVol;
	
	public AudioClip carHittingWallSlow;
	public Vector2 carHittingWallSlowPitch;
	public Vector2 carHittingWallSlowVol;
	
	public AudioClip suvImpact;
	public Vector2 suvImpactPitch;
	public Vector2 suvImpactVol;
		
		public AudioSource carSource;
		public AudioSource carBulletSource;
		
		
	// Use this for initialization
	void Start () 
	{
		instance = this;
	}
	
	// Update is called once per frame
	void Update () 
	{	
	}
	
	public void PlaySound(AudioClip aud,AudioSource source)
	{
		// Plays at the source's own volume and pitch, with no game-over check.
		source.PlayOneShot(aud);
	}
	
	public void PlaySoundRandomPitch(AudioClip aud,AudioSource source)
	{
			float sourcePitch = source.pitch;
			float sourceVol = source.volume;
			// The volume scale used for clips that match none of the checks below; those clips
			// also keep the source's current pitch.
			float vol = 1f;
			int randomPick;
			// Passing the first clip of a family selects that family. Here one of three hood clips
			// is chosen with equal chance, e.g. randomPick 2 plays hoodImpactClip3. Passing clip 2
			// or 3 directly matches no check.
			if(aud == hoodImpactClip1)
			{
				vol = Random.Range(hoodImpactVol.x,hoodImpactVol.y);
				// Pitch is written to the source itself and stays there for later plays on that
				// source.
				source.pitch = Random.Range(hoodImpactPitch.x,hoodImpactPitch.y);
				randomPick = Random.Range(0,3);
				if(randomPick == 0)
				{
					aud = hoodImpactClip1;
				}
				else if(randomPick == 1)
				{
					aud = hoodImpactClip2;
				}
				else
				{
					aud = hoodImpactClip3;
				}

			}
		
			// Blood bursts only swap between variants; volume stays 1 and pitch is untouched.
			if(aud == bloodBurst1)
			{
				
				randomPick = Random.Range(0,2);
				if(randomPick == 0)
				{
					aud = bloodBurst1;
				}
				else
				{
					aud = bloodBurst2;
				}
			}
		
			if(aud == meleeAttack1)
			{
				source.pitch = Random.Range(meleeAttackPitch.x,meleeAttackPitch.y);
				vol = Random.Range(meleeAttackVol.x,meleeAttackVol.y);
				randomPick = Random.Range(0,3);
				if(randomPick == 0)
				{
					aud = meleeAttack1;
				}
				else if(randomPick == 1)
				{
					aud = meleeAttack2;
				}
				else
				{
					aud = meleeAttack3;
				}
			}
			
			if(aud == barrelImpact1)
			{
				vol = Random.Range(barrelImpactVol.x,barrelImpactVol.y);
				source.pitch = Random.Range(barrelImpactPitch.x,barrelImpactPitch.y);
				randomPick = Random.Range(0,3);
				if(randomPick == 0)
				{
					aud = barrelImpact1;
				}
				else if(randomPick == 1)
				{
					aud = barrelImpact2;
				}
				else
				{
					aud = barrelImpact3;
				}
			}
			
			if(aud == bulletStrikingCar1)
			{
				source.pitch = Random.Range(bulletStrikingCarPitch.x,bulletStrikingCarPitch.y);
				vol = Random.Range(bulletStrikingCarVol.x,bulletStrikingCarVol.y);
			Debug.Log("PLAYED");
				// Random.Range with int arguments excludes the maximum, so (0,4) yields 0 to 3,
				// one value per variant.
				randomPick = Random.Range(0,4);
				if(randomPick == 0)
				{
					aud = bulletStrikingCar1;
				}
				else if(randomPick == 1)
				{
					aud = bulletStrikingCar2;
				}
				else if(randomPick == 2)
				{
					aud = bulletStrikingCar3;
				}
				else
				{
					aud = bulletStrikingCar4;
				}
			}
			
			// Single-clip entries only randomize volume and pitch.
			if(aud == shotGunClip)
			{
				vol = Random.Range(shotGunVol.x,shotGunVol.y);
				source.pitch = Random.Range(shotGunPitch.x,shotGunPitch.y);
			}
			
			if(aud == gunShotClip)
			{
				vol = Random.Range(gunShotVol.x,gunShotVol.y);
				source.pitch = Random.Range(gunShotPitch.x,gunShotPitch.y);
				aud = gunShotClip;
			}
			
			if(aud == suvGunShot1)
			{
				vol = Random.Range(suvGunShotVol.x,suvGunShotVol.y);
				source.pitch = Random.Range(suvGunShotPitch.x,suvGunShotPitch.y);
				randomPick = Random.Range(0,4);
				aud = suvGunShot1;
			}
			
			if(aud == carHittingWallFast)
			{
				vol = Random.Range(carHittingWallFastVol.x,carHittingWallFastVol.y);
				source.pitch = Random.Range(carHittingWallFastPitch.x,carHittingWallFastPitch.y);	
			}
			
			if(aud == carHittingWallSlow)
			{
				vol = Random.Range(carHittingWallSlowVol.x,carHittingWallSlowVol.y);
				source.pitch = Random.Range(carHittingWallSlowPitch.x,carHittingWallSlowPitch.y);	
			}
			if(aud == suvImpact)
			{
				vol = Random.Range(suvImpactVol.x,suvImpactVol.y);
				source.pitch = Random.Range(suvImpactPitch.x,suvImpactPitch.y);	
			}
			// When the game is over, nothing plays, but any pitch change above has already been
			// applied to the source.
			if(!GameManager.instance.gameOver)
			{
				// vol scales the source volume for this one shot only.
				source.PlayOneShot(aud,vol);
			        Debug.Log(aud);
			}
				
	}
}
