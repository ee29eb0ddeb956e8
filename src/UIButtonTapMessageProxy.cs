/*
 * Forwards a tap to a named method on a target object through SendMessage, and gives visual
 * feedback. Rollover swaps the sprite and enlarges the button to 1.07 times its size, and a tap
 * pulses it to 1.15 times and back. The rollover flag makes repeated rollover or rollout calls
 * harmless.
 */
using UnityEngine;

public class UIButtonTapMessageProxy : MonoBehaviour
{
	public GameObject mTarget;
	public string mFunctionName;
	
	private Vector3 originalScale;
	
	public Sprite mArtNormal;
	public Sprite mArtRollover;
	
	private bool mCurrentStateIsRollover;
	
	private static readonly bool SHOW_TRACES = false;
	
	private void Start()
	{
		// Captured once; all later scaling is relative to it, so scale changes made elsewhere
		// after Start get overwritten.
		originalScale = transform.localScale;
		
		if (GetComponent<SpriteRenderer>() != null)
		{
			// The renderer's current sprite replaces any mArtNormal set in the inspector.
			mArtNormal = GetComponent<SpriteRenderer>().sprite;
		}
		
		mCurrentStateIsRollover = false;
	}
	
	public virtual void OnTap()
	{
		// With no method name there is no message and no pulse.
		if (string.IsNullOrEmpty(mFunctionName))
		{
			return;
		}
		
		if (mTarget == null)
		{
			mTarget = gameObject;
		}
		
		// Sends this button's GameObject as the argument; DontRequireReceiver avoids an error when
		// no method matches.
		mTarget.SendMessage(mFunctionName, gameObject, SendMessageOptions.DontRequireReceiver);
		
		ScaleUp();
	}
	
	public virtual void OnRollOver()
	{
		if (!mCurrentStateIsRollover)
		{
			mCurrentStateIsRollover = true;
			
			if (mArtRollover != null && GetComponent<SpriteRenderer>() != null)
			{
				GetComponent<SpriteRenderer>().sprite = mArtRollover;
			}
			transform.localScale = originalScale * 1.07f;
		}
	}
	
	public virtual void OnRollOut()
	{
		if (mCurrentStateIsRollover)
		{
			mCurrentStateIsRollover = false;
			
			if (mArtNormal != null  && GetComponent<SpriteRenderer>() != null)
			{
				GetComponent<SpriteRenderer>().sprite = mArtNormal;
			}
			transform.localScale = originalScale;
		}
		
	}
	
	/// <summary>
	/// The pulse takes 0.1 s up to 1.15 times the size, then iTween calls ScaleDown for 0.1 s back;
	/// for example, (1,1,1) goes to (1.15,1.15,1.15) and back. Both tweens ignore time scale, so
	/// they still run while the game is paused.
	/// </summary>
	private void ScaleUp()
	{
		iTween.ScaleTo(
			gameObject,
			iTween.Hash(
				"scale", originalScale * 1.15f,
				"time", 0.1f,
				"islocal", true,
				"ignoretimescale", true,
				"oncompletetarget", gameObject,
				"oncomplete", "ScaleDown"
			)
		);
		
	}
	
	private void ScaleDown()
	{
		

		iTween.ScaleTo(
			gameObject,
			iTween.Hash(
				"scale", originalScale,
				"time", 0.1f,
				"ignoretimescale", true,
				"islocal", true
			)
		);
	}
	
	private static void devTrace(string _stringToTrace)
	{
		if (SHOW_TRACES)
		{
			Debug.Log(_stringToTrace);
		}
	}
}
