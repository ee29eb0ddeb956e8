using UnityEngine;

/// <summary>
/// The player's car input, handed to its CarController. Control begins once the intro sets startTimer.
/// </summary>
public class CarUserControl : MonoBehaviour
{
	public static CarUserControl instance;
	
	public bool canControl = false;
	public bool startTimer = false;
	
	private CarController car;
	
	void Awake ()
	{
		instance = this;
		car = GetComponent<CarController> ();
	}
	
	void FixedUpdate ()
	{
		if (canControl)
		{
			// Horizontal steers, Vertical accelerates.
			car.Move (CrossPlatformInput.GetAxis ("Horizontal"), CrossPlatformInput.GetAxis ("Vertical"));
		}
	}
	
	void Update ()
	{
		if (startTimer)
		{
			canControl = true;
		}
	}
}
