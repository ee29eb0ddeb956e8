using UnityEngine;

/// <summary>
/// UI slot linked to an equipment slot.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UIEquipmentSlot : UIItemSlot
{
	/// <summary>
	/// Equipment from which the item will be pulled.
	/// </summary>

	public InvEquipment equipment;

	/// <summary>
	/// Equipment slot from which to get items.
	/// </summary>

	public InvBaseItem.Slot slot;

	/// <summary>
	/// Return the item that sits in the equipment.
	/// </summary>

	protected override InvGameItem observedItem { get { return (equipment != null) ? equipment.GetItem(slot) : null; } }

	/// <summary>
	/// Drop the item back into the equipment and receive a replacement item in return.
	/// </summary>

	protected override InvGameItem Replace (InvGameItem item)
	{
		// With no equipment assigned, the item is returned unchanged, so the drag keeps holding
		// it.
		return (equipment != null) ? equipment.Replace(slot, item) : item;
	}
}
