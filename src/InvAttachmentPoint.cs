using UnityEngine;

/// <summary>
/// Attachment points for characters. Allows easy swapping of equipment, like weapons, shields, and armor.
/// </summary>

[AddComponentMenu("NGUI/Examples/Item Attachment Point")]
public class InvAttachmentPoint : MonoBehaviour
{
	/// <summary>
	/// Equipment slot that this attachment point receives items from.
	/// </summary>

	public InvBaseItem.Slot slot;

	GameObject mPrefab;
	GameObject mChild;

	/// <summary>
	/// Attach the specified prefab to this attachment point.
	/// </summary>

	public GameObject Attach (GameObject prefab)
	{
		// Attaching the same prefab again does not re-instantiate and returns the existing child.
		if (mPrefab != prefab)
		{
			mPrefab = prefab;

			// Remove the current item
			if (mChild != null) Destroy(mChild);

			// Create a replacement item
			if (mPrefab != null)
			{
				// Spawning at the point's pose and then zeroing the local transform keeps the item
				// exactly on the point at unit scale, whatever the parent's scale.
				Transform t = transform;
				mChild = Instantiate(mPrefab, t.position, t.rotation) as GameObject;
				Transform ct = mChild.transform;
				ct.parent = t;
				ct.localPosition = Vector3.zero;
				ct.localRotation = Quaternion.identity;
				ct.localScale = Vector3.one;
			}
		}
		return mChild;
	}
}
