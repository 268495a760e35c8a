using UnityEngine;

/// <summary>
/// Inventory slot specifically designed for item storage classes.
/// Base classes just need to override the 'observedItem' property and 'Replace' function to do all the work.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Storage Slot")]
public class UIStorageSlot : UIItemSlot
{
	/// <summary>
	/// Reference to the storage class on the creature or item that has the items.
	/// </summary>

	public UIItemStorage storage;

	/// <summary>
	/// Slot from the storage.
	/// </summary>

	public int slot;

	/// <summary>
	/// Get the observed item from the storage.
	/// </summary>

	protected override InvGameItem observedItem { get { return (storage != null) ? storage.GetItem(slot) : null; } }

	/// <summary>
	/// Replace the item stored in the inventory.
	/// </summary>

	protected override InvGameItem Replace (InvGameItem item) { return (storage != null) ? storage.Replace(slot, item) : item; }
}
