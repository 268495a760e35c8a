using UnityEngine;

/// <summary>
/// Inventory slot specifically designed for Equipment script. Store a reference to the equipment manager here.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UIEquipmentSlot : UIItemSlot
{
	/// <summary>
	/// Reference to the equipment which has the items.
	/// </summary>

	public InvEquipment equipment;

	/// <summary>
	/// Which equipment slot is on display here.
	/// </summary>

	public InvBaseItem.Slot slot;

	/// <summary>
	/// Get the observed item from the storage.
	/// </summary>

	protected override InvGameItem observedItem { get { return (equipment != null) ? equipment.GetItem(slot) : null; } }

	/// <summary>
	/// Replace the item stored in the inventory.
	/// </summary>

	protected override InvGameItem Replace (InvGameItem item) { return (equipment != null) ? equipment.Replace(slot, item) : item; }
}
