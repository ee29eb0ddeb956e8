using UnityEngine;

/// <summary>
/// The player's car input. Control begins once the intro sets startTimer.
/// </summary>
public class CarUserControl : MonoBehaviour
{
	public static CarUserControl instance;
	
	public bool canControl = false;
	public bool startTimer = false;
	
	void Awake ()
	{
		instance = this;
	}
	
	void Update ()
	{
		if (startTimer)
		{
			canControl = true;
		}
	}
}
