using UnityEngine;

/// <summary>
/// The enemy SUV: the player's car wears its health down, and it dies once with its gunners.
/// </summary>
public class CarAIControl : MonoBehaviour
{
	public float health = 100;
	public bool dead = false;
	
	void OnCollisionEnter (Collision other)
	{
		// As with the characters, only the car faster than 5 counts; its speed is the damage.
		if (other.gameObject.name == "Car" && other.gameObject.rigidbody.velocity.magnitude > 5f && !dead)
		{
			SoundManager.instance.PlaySoundRandomPitch (SoundManager.instance.suvImpact, audio);
			health -= other.gameObject.rigidbody.velocity.magnitude;
			
			if (health <= 0)
			{
				impactWithCar ();
			}
		}
	}
	
	public void impactWithCar ()
	{
		dead = true;
		GameManager.instance.suvsKilled++;
		
		// Gunners riding the SUV die without touching the wave counters; they die first so that
		// their own empty-wave check still counts the SUV.
		foreach (AICharacterControlRanged gunner in GetComponentsInChildren<AICharacterControlRanged> ())
		{
			if (!gunner.dead)
			{
				gunner.impactWithCar (false);
			}
		}
		
		WaveManager.instance.enemyCounter--;
		WaveManager.instance.currSUV--;
		
		if (WaveManager.instance.enemyCounter == 0)
		{
			GameManager.instance.SlowMo ();
		}
		
		Destroy (gameObject, 10);
	}
}
