using UnityEngine;

public class Bullet : MonoBehaviour {

	
	/// <summary>
	/// Hits on objects under a parent named Colliders are ignored, so the bullet keeps flying.
	/// Anything else destroys it.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		if(other.transform.parent == null || other.transform.parent.name != "Colliders")
		{
			Destroy(gameObject);
		}
	}
	
	public GameObject owner;
	
}
