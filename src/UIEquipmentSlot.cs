using UnityEngine;

/// <summary>
/// Example script showing how to implement an equipment slot that references a specific
/// equipment, and a specific slot on that equipment.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UIEquipmentSlot : UIItemSlot
{
	public InvEquipment equipment;
	public InvBaseItem.Slot slot;

	protected override InvGameItem observedItem
	{
		// With no equipment the slot shows nothing.
		get { return (equipment != null) ? equipment.GetItem(slot) : null; }
	}

	protected override InvGameItem Replace (InvGameItem item)
	{
		// Without equipment the item is handed back, so nothing is swapped in.
		return (equipment != null) ? equipment.Replace(slot, item) : item;
	}
}
