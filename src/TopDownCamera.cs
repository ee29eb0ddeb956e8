/*
 * Follows the car from above on each physics step while CarUserControl allows control. It copies
 * the car's x and z and eases the camera's height toward a value that rises with the car's speed,
 * clamped to minHeight and maxHeight.
 */
using UnityEngine;

public class TopDownCamera : MonoBehaviour
{

public static TopDownCamera instance;
public Transform Car;
	public Transform ReflectCamera;
	Vector3 targetPos;
	Vector3 carLastPos;
	public float verticalOffset;
	public float lastY = 0;
	public float maxHeight = 0;
	public float customOff = 0;
	public float minHeight = -15;
	// Use this for initialization
	void Start () 
	{
		carLastPos = Car.transform.position;
		instance = this;
	}
	
	// Update is called once per frame
	void FixedUpdate () 
	{
		
		if(CarUserControl.instance.canControl)
		{
		targetPos = Car.transform.position;
		targetPos.y = Car.transform.position.y - 5;
	
		// Target height is speed/2 + car y - 15 + customOff. E.g. a car at y 0 moving at 20 gives
		// 10 - 15 = -5.
		verticalOffset = Car.rigidbody.velocity.magnitude/2 + targetPos.y - 10 + customOff;
		// Moves from the current height by fixedDeltaTime*3 of the gap. At a 0.02 s step, that is
		// 6% per step.
		verticalOffset = Mathf.Lerp(transform.position.y,verticalOffset,Time.fixedDeltaTime*3f);
		// The clamp runs after easing, so height never leaves the minHeight to maxHeight range.
		if(verticalOffset > maxHeight)
		{
			verticalOffset = maxHeight;
		}
		else if(verticalOffset < minHeight)
		{
			verticalOffset = minHeight;
		}
		targetPos = new Vector3(targetPos.x, verticalOffset, targetPos.z);	
	
		transform.position = targetPos;
		}
	}
}
