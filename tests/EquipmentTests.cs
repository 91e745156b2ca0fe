/*
 * Checks equipping on the Dude's InvEquipment against the Database item list. Items reads the
 * head, body and weapon slots in that fixed order, so positions 0 to 2 name those slots in every
 * assertion. An EquipItems component on a new object must equip the IDs it knows, warn about an
 * unknown one, and leave no EquipItems on the Dude after a frame. A random-item click must change
 * exactly one slot with a matching database item. Slot buttons must show and swap their items.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class EquipmentTests : PlayTest
{
	static readonly InvBaseItem.Slot[] slots = { InvBaseItem.Slot.Head, InvBaseItem.Slot.Body, InvBaseItem.Slot.Weapon };
	InvEquipment equipment;
	InvDatabase database;

	public EquipmentTests()
	{
		equipment = Get<InvEquipment>("Dude");
		database = Get<InvDatabase>("Database");
	}

	InvGameItem[] Items() { return slots.Select(equipment.GetItem).ToArray(); }

	[Fact]
	public void EquipItemsEquipsTheKnownIDsThenGoes()
	{
		GameObject bare = new GameObject("Bare");
		bare.AddComponent<EquipItems>().itemIDs = new[] { 1 };
		// One frame lets the EquipItems components run.
		Frames(1);
		InvGameItem[] items = Items();
		Assert.True(items[0].baseItem == database.items[0] && items[1] == null && items[2].baseItem == database.items[2]);
		foreach (InvGameItem item in new[] { items[0], items[2] })
			Assert.True(Enum.IsDefined(item.quality) && item.itemLevel >= item.baseItem.minItemLevel && item.itemLevel <= item.baseItem.maxItemLevel);
		Assert.Contains("warning Can't resolve the item ID of 9", output.ToString());
		Assert.Null(GameObject.Find("Dude").GetComponent<EquipItems>());
		// The new Bare object gained its own InvEquipment, and ID 1 went to its body slot as
		// database item 1.
		Assert.Equal(database.items[1], bare.GetComponent<InvEquipment>().GetItem(InvBaseItem.Slot.Body).baseItem);
	}

	[Fact]
	public void RandomItemEquipsFromTheDatabase()
	{
		Frames(1);
		InvGameItem[] before = Items();
		Game.Run("send RandomItem OnClick");
		// Single throws unless exactly one of the three slots changed.
		int changed = Enumerable.Range(0, 3).Single(i => Items()[i] != before[i]);
		InvBaseItem chosen = Items()[changed].baseItem;
		Assert.True(database.items.Contains(chosen) && chosen.slot == slots[changed]);
		before = Items();
		// With no equipment attached, the click must leave every slot unchanged.
		Get<EquipRandomItem>("RandomItem").equipment = null;
		Game.Run("send RandomItem OnClick");
		Assert.Equal(before, Items());
	}

	[Fact]
	public void SlotsShowAndSwapTheirItems()
	{
		// 0.02 seconds is enough for the slots to print their labels.
		string screen = Game.Run("wait 0.02");
		Assert.Contains("HeadSlot \"Iron Helm\"", screen);
		Assert.Contains("BodySlot \"\"", screen);
		Assert.Contains("HeadSlot \"\"", Game.Run("send HeadSlot OnClick"));
		Get<UIEquipmentSlot>("WeaponSlot").equipment = null;
		// Even with no equipment, the weapon slot shows empty, and the Short Sword stays equipped
		// on the Dude.
		Assert.Contains("WeaponSlot \"\"", Game.Run("send WeaponSlot OnClick"));
		Assert.Contains("HeadSlot \"Iron Helm\"", Game.Run("send HeadSlot OnClick"));
		Assert.Equal("Short Sword", equipment.GetItem(InvBaseItem.Slot.Weapon).baseItem.name);
	}
}
