using UnityEngine;

/// <summary>
/// UI slot linked to an inventory.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Storage Slot")]
public class UIStorageSlot : UIItemSlot
{
	/// <summary>
	/// Storage in which the inventory is stored.
	/// </summary>

	public UIItemStorage storage;

	/// <summary>
	/// Item slot index to echo.
	/// </summary>

	public int slot = 0;

	/// <summary>
	/// Return the item stored in the inventory.
	/// </summary>

	protected override InvGameItem observedItem { get { return (storage != null) ? storage.GetItem(slot) : null; } }

	/// <summary>
	/// Try to store the specified item in the inventory.
	/// </summary>

	protected override InvGameItem Replace (InvGameItem item)
	{
		// With no storage assigned, the item is returned unchanged, so nothing is stored or lost.
		return (storage != null) ? storage.Replace(slot, item) : item;
	}
}
