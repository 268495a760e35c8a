using UnityEngine;

/// <summary>
/// Example script showing how random items can be spawned and equipped.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	/// <summary>
	/// Reference to the UI storage system.
	/// </summary>

	public InvEquipment equipment;

	void OnClick ()
	{
		// Clicks do nothing until equipment is assigned.
		if (equipment == null) return;

		// Pick a random item from the inventory database
		var items = InvDatabase.list[0].items;
		if (items.Count == 0) return;

		// Number of quality levels to choose from
		int qualityRange = 12;
		
		// Create the item
		int index = Random.Range(0, items.Count);
		InvBaseItem baseItem = items[index];
		// The item is built from its position in the first database's list, not from a looked-up
		// ID.
		InvGameItem newItem = new InvGameItem(index, baseItem);
		newItem.quality = (InvGameItem.Quality)Random.Range(0, qualityRange);
		newItem.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
		
		// Save item in the storage
		equipment.Equip(newItem);
	}
}
