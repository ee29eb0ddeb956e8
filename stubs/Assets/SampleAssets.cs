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

/// <summary>No member is called: the SUV's drive train, empty here.</summary>
public class CarController : MonoBehaviour
{
}

/// <summary>Only enabled is used: the mirror effect, empty here.</summary>
public class MirrorReflection : MonoBehaviour
{
}
