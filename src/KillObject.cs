/*
 * Destroys colliders not named Car or SUV(Clone); an AI car is destroyed and re-enables the bottom
 * border's collider, anything else reloads scene 0.
 */
using UnityEngine;

public class KillObject : MonoBehaviour {

	void OnCollisionEnter(Collision other) 
	{
		Debug.Log(other.gameObject.name);
		
		if(other.gameObject.name != "Car" && other.gameObject.name != "SUV(Clone)")
			Destroy(other.gameObject);
		else if(other.gameObject.GetComponent<CarAIControl>())
		{
			Destroy(other.gameObject);
			GameManager.instance.bottomBorder.collider.enabled = true;
		}
		else
			Application.LoadLevel(0);
	}
}
