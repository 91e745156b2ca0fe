// Small working replacements for the NGUI parts that src/ uses: label, sprite, random range, and the
// inventory example's items, database, equipment and item slot. Written from their callers.
using System.Collections.Generic;
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
}

public class UISprite : MonoBehaviour
{
	public Color color = Color.white;
}

public static class NGUITools
{
	/// <summary>A whole number from min to max, both included.</summary>
	public static int RandomRange(int min, int max) { return Random.Range(min, max + 1); }
}

public class InvBaseItem
{
	public enum Slot { None, Head, Body, Weapon }

	public string name;
	public Slot slot;
	public int minItemLevel = 1, maxItemLevel = 1;
}

public class InvGameItem
{
	public enum Quality { Junk, Poor, Worn, Plain, Sound, Fine, Choice, Superb, Rare, Heroic, Mythic, Unique }

	public int id;
	public InvBaseItem baseItem;
	public Quality quality;
	public int itemLevel;

	public InvGameItem(int id, InvBaseItem baseItem) { this.id = id; this.baseItem = baseItem; }
}

public class InvDatabase : MonoBehaviour
{
	public List<InvBaseItem> items = new List<InvBaseItem>();

	/// <summary>The databases in the scene.</summary>
	public static InvDatabase[] list { get { return FindObjectsOfType<InvDatabase>(); } }

	/// <summary>The item at that index of the first database, or null.</summary>
	public static InvBaseItem FindByID(int id)
	{
		List<InvBaseItem> items = list[0].items;
		return id >= 0 && id < items.Count ? items[id] : null;
	}
}

public class InvEquipment : MonoBehaviour
{
	Dictionary<InvBaseItem.Slot, InvGameItem> items = new Dictionary<InvBaseItem.Slot, InvGameItem>();

	public void Equip(InvGameItem item) { Replace(item.baseItem.slot, item); }

	/// <summary>Puts item in the slot and gives back what was there.</summary>
	public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
	{
		InvGameItem previous = GetItem(slot);
		items[slot] = item;
		return previous;
	}

	public InvGameItem GetItem(InvBaseItem.Slot slot) { return items.GetValueOrDefault(slot); }
}

public abstract class UIItemSlot : MonoBehaviour
{
	public UILabel label;

	static InvGameItem cursorItem;

	protected abstract InvGameItem observedItem { get; }
	protected abstract InvGameItem Replace(InvGameItem item);

	/// <summary>Swaps the item held on the cursor with this slot's.</summary>
	void OnClick() { cursorItem = Replace(cursorItem); }

	void Update()
	{
		InvGameItem item = observedItem;
		label.text = item != null ? item.baseItem.name : "";
	}
}
