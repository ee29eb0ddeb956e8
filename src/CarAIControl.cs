using UnityEngine;

/// <summary>
/// The enemy SUV: drives toward the player's car; the car wears its health down, and it dies once with its gunners.
/// </summary>
public class CarAIControl : MonoBehaviour
{
	public float health = 100;
	public bool dead = false;
	
	private CarController car;
	
	void Awake ()
	{
		car = GetComponent<CarController> ();
	}
	
	void FixedUpdate ()
	{
		// A dead SUV stays where it died.
		if (dead)
			return;
		
		// Steers toward the player's car: by how far it lies to the side, full lock when it is behind.
		Vector3 target = transform.InverseTransformPoint (GameManager.instance.car.transform.position);
		float steering = target.z < 0 ? (target.x < 0 ? -1 : 1) : new Vector3 (target.x, 0, target.z).normalized.x;
		car.Move (steering, 1);
	}
	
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
