using UnityEngine;

public class KillScript : MonoBehaviour {
	
	public float killTime;
	
	// Use this for initialization
	void Start () {
		// Destroys the object killTime seconds after it starts.
		Destroy(gameObject, killTime);
	}
}
