using UnityEngine;

/// <summary>
/// Simple example script showing how to equip several items at once.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	/// <summary>
	/// Item IDs to equip.
	/// </summary>

	public int[] itemIDs;

	/// <summary>
	/// On Start, equip all the specified items.
	/// </summary>

	void Start ()
	{
		// A null or empty list still reaches the Destroy below.
		if (itemIDs != null && itemIDs.Length > 0)
		{
			InvEquipment equip = GetComponent<InvEquipment>();
			if (equip == null) equip = gameObject.AddComponent<InvEquipment>();

			// int Random.Range excludes the max, so qualities are 0..11.
			int maxQuality = 12;

			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				int id = itemIDs[i];
				InvBaseItem baseItem = InvDatabase.FindByID(id);

				// Unknown IDs are logged and skipped; the remaining items are still equipped.
				if (baseItem != null)
				{
					InvGameItem newItem = new InvGameItem(id, baseItem);
					newItem.quality = (InvGameItem.Quality)Random.Range(0, maxQuality);
					newItem.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
					equip.Equip(newItem);
				}
				else Debug.LogWarning("Can't resolve the item ID of " + id);
			}
		}

		// This script is not meant to exist after equipping items
		Destroy(this);
	}
}
