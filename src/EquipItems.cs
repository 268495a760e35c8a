using UnityEngine;

/// <summary>
/// Example script illustrating how items can be equipped onto an RPG style inventory system.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	/// <summary>
	/// IDs of items that should be equipped at start.
	/// </summary>

	public int[] itemIDs;

	/// <summary>
	/// Right away equip all of the referenced items. It's more efficient to have an array of item IDs, but it can be complicated to work with.
	/// </summary>

	void Start ()
	{
		if (itemIDs != null && itemIDs.Length > 0)
		{
			InvEquipment ei = GetComponent<InvEquipment>();

			// An InvEquipment is added if none exists, so equipping always has a target.
			if (ei == null) ei = gameObject.AddComponent<InvEquipment>();

			// Integer Random.Range excludes its maximum, so quality falls between 0 and 11.
			int qualityRange = 12;

			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				int itemID = itemIDs[i];
				InvBaseItem bi = InvDatabase.FindByID(itemID);

				if (bi != null)
				{
					InvGameItem newItem = new InvGameItem(itemID, bi);
					newItem.quality = (InvGameItem.Quality)Random.Range(0, qualityRange);
					newItem.itemLevel = NGUITools.RandomRange(bi.minItemLevel, bi.maxItemLevel);
					ei.Equip(newItem);
				}
				else Debug.LogWarning("Can't resolve the item ID of " + itemID);
			}
		}
		// This runs once. The component removes itself whether or not anything was equipped.
		Destroy(this);
	}
}
