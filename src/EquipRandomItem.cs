using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Example script that listens for press events and equips a random item each time it's pressed.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	/// <summary>
	/// Equipment to add the item to.
	/// </summary>

	public InvEquipment equipment;

	void OnClick ()
	{
		if (equipment == null) return;
		// Only the first database in InvDatabase.list is drawn from.
		List<InvBaseItem> items = InvDatabase.list[0].items;
		int itemCount = items.Count;
		if (itemCount == 0) return;

		// int Random.Range excludes the max, so qualities are 0..11.
		int maxQuality = 12;
		int index = Random.Range(0, itemCount);

		InvBaseItem baseItem = items[index];
		// The list index is passed as the item ID.
		InvGameItem newItem = new InvGameItem(index, baseItem);
		newItem.quality = (InvGameItem.Quality)Random.Range(0, maxQuality);
		newItem.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
		equipment.Equip(newItem);
	}
}
