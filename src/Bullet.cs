/*
 * Deals its owner's damage when it enters the trigger of the object named Car, then destroys
 * itself unless the collider's parent is named Colliders.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {

	
	void OnTriggerEnter(Collider other)
	{
		// Reaching the car, the bullet deals its owner's damage.
		if(other.gameObject.name == "Car" && owner)
			GameManager.instance.updateDamage(owner.GetComponent<AICharacterControlRanged>() ? owner.GetComponent<AICharacterControlRanged>().damage : owner.GetComponent<AICharacterControlShotgun>().damage, owner.transform);
		
		if(other.transform.parent == null || other.transform.parent.name != "Colliders")
		{
			Destroy(gameObject);
		}
	}
	
	/// <summary>
	/// Set by the shooter's Fire; a null owner deals no damage.
	/// </summary>
	public GameObject owner;
	
}
