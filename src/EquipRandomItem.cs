using UnityEngine;

/// <summary>
/// Example script showing how to add an item to the character's backpack, or equip it right away.
/// Attach it to any button to make it work.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick ()
	{
		if (equipment == null) return;
		// Only the first database is drawn from.
		var items = InvDatabase.list[0].items;
		if (items.Count == 0) return;
		var qualityCount = 12;

		// Pick a random item index from the database
		int index = Random.Range(0, items.Count);
		// The list index doubles as the item ID passed to InvGameItem.
		InvBaseItem baseItem = items[index];

		// Create a new item using the chosen base item, set a random quality
		InvGameItem item = new InvGameItem(index, baseItem);
		// Integer Random.Range excludes 12, giving qualities 0 to 11.
		item.quality = (InvGameItem.Quality)Random.Range(0, qualityCount);
		item.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);

		// Equip this item
		equipment.Equip(item);
	}
}
