/*
 * Flips the camera's projection horizontally at start, then each frame places it opposite its
 * grandparent's local position.
 */
using UnityEngine;

public class ReflectinScript : MonoBehaviour {
	public Transform			mainCam;
	private float				height;
	
	// Use this for initialization
	void Start () {
		Matrix4x4 m = camera.projectionMatrix;
		m *= Matrix4x4.Scale(new Vector3(-1, 1, 1));
		camera.projectionMatrix = m;
	}
	
	// Update is called once per frame
	void Update () {
		// A grandparent at y 10 gives -88.5 - 10.5 = -99.
		height 							= -88.5f + -(1.05f * transform.parent.parent.localPosition.y);
		transform.localPosition 		= new Vector3(-transform.parent.parent.localPosition.x, height , -(transform.parent.parent.localPosition.z - .5f));
	}
}
