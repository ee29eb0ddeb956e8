// Stand-ins for Unity's sample-asset scripts the game uses (ThirdPersonCharacter, Ball, CrossPlatformInput,
// CarController) and for the mirror script (MirrorReflection): written from the game's calls.
using UnityEngine;

public class ThirdPersonCharacter : MonoBehaviour
{
	public float moveSpeedMultiplier = 1f;

	/// <summary>Moves by move × moveSpeedMultiplier for this frame and turns toward lookPos on the ground plane.</summary>
	public void Move(Vector3 move, bool crouch, bool jump, Vector3 lookPos)
	{
		transform.position += move * moveSpeedMultiplier * Time.deltaTime;
		transform.LookAt(new Vector3(lookPos.x, transform.position.y, lookPos.z));
	}
}

[RequireComponent(typeof(Rigidbody))]
public class Ball : MonoBehaviour
{
	public float movePower = 5f;
	public float jumpPower = 50f;

	public void Move(Vector3 moveDirection, bool jump)
	{
		rigidbody.AddForce(moveDirection * movePower);
		if (jump) rigidbody.AddForce(Vector3.up * jumpPower);
	}
}

public static class CrossPlatformInput
{
	public static bool GetButton(string name) { return Input.GetButton(name); }
	public static float GetAxis(string name) { return Input.GetAxis(name); }
}

/// <summary>The drive train of the player's car and the SUV: plain moves on the ground plane, no wheels or forces.</summary>
public class CarController : MonoBehaviour
{
	public float topSpeed = 20f;
	public float turnSpeed = 90f;

	/// <summary>For one physics step: turns by steering × turnSpeed degrees a second, goes forward by accel × topSpeed.</summary>
	public void Move(float steering, float accel)
	{
		float step = Time.fixedDeltaTime;
		transform.RotateAround(transform.position, Vector3.up, steering * turnSpeed * step);
		Vector3 forward = Vector3.Scale(transform.forward, new Vector3(1, 0, 1)).normalized;
		transform.position += forward * accel * topSpeed * step;
	}
}

/// <summary>Only enabled is used: the mirror effect, empty here.</summary>
public class MirrorReflection : MonoBehaviour
{
}
