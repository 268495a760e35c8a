/*
 * Drives the inventory scene by clicking slots through the shell, then reads slot labels and the
 * Hero's InvEquipment. Clicking a slot swaps its item with UIItemSlot.held, a static shared by
 * every slot. The same static would carry an item from one test into the next, so it is cleared
 * before each load.
 */
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>The NGUI inventory examples: the hero starts with items 1 (Sword) and 3 (Armor); 99 is unknown.</summary>
	public class InventoryTests : SceneTest
	{
		/// <summary>
		/// xUnit builds a new instance for each test, so every test gets a freshly loaded scene.
		/// </summary>
		public InventoryTests()
		{
			UIItemSlot.held = null;
			Scenes.Load("inventory");
			Run("wait 0.1");
		}

		static InvEquipment Equipment { get { return GameObject.Find("Hero").GetComponent<InvEquipment>(); } }
		static string Label(string path) { return GameObject.Find("UI Root/" + path).GetComponent<UILabel>().text; }
		/// <summary>
		/// The 0.05 s wait after each click lets the swap and the model update run.
		/// </summary>
		static void Click(string path) { Run("send \"UI Root/" + path + "\" OnClick", "wait 0.05"); }

		[Fact]
		public void ItemsAreEquippedAtStartWithTheirModelsAndTheScriptIsGone()
		{
			// The output has not been cleared since the load, so it still holds the start-up
			// warning about item 99.
			Assert.Contains("Can't resolve the item ID of 99", Printed());
			Assert.Contains("Sword", Label("Equipment/Weapon"));
			Assert.Contains("Armor", Label("Equipment/Body"));
			Assert.InRange(Equipment.GetItem(InvBaseItem.Slot.Weapon).itemLevel, 1, 10);
			// EquipItems removes itself once the start items are equipped.
			Assert.Null(GameObject.Find("Hero").GetComponent<EquipItems>());
			Assert.Equal(GameObject.Find("Hero/RightHand").transform.position, GameObject.Find("Hero/RightHand/SwordModel(Clone)").transform.position);
		}

		[Fact]
		public void ClickEquipsARandomItem()
		{
			// Emptying both start slots first means exactly one filled slot can come only from the
			// random click.
			foreach (InvBaseItem.Slot slot in new[] { InvBaseItem.Slot.Weapon, InvBaseItem.Slot.Body }) Equipment.Replace(slot, null);
			Click("Button_Random");
			int filled = 0;
			foreach (InvBaseItem.Slot slot in new[] { InvBaseItem.Slot.Weapon, InvBaseItem.Slot.Shield, InvBaseItem.Slot.Body, InvBaseItem.Slot.Boots })
				if (Equipment.GetItem(slot) != null) filled++;
			Assert.Equal(1, filled);
		}

		[Fact]
		public void SlotsSwapTheirItemWithTheHeldOneAndTheModelFollows()
		{
			// Clicking the equipped weapon picks the sword up, which clears the label and removes
			// the model; the empty storage slot then takes it.
			Click("Equipment/Weapon");
			Assert.Equal(string.Empty, Label("Equipment/Weapon"));
			Assert.Null(GameObject.Find("SwordModel(Clone)"));
			Click("Storage/Slot_1");
			Assert.Contains("Sword", Label("Storage/Slot_1"));
			Click("Storage/Slot_1");
			Click("Equipment/Weapon");
			Assert.Contains("Sword", Label("Equipment/Weapon"));
			Assert.NotNull(GameObject.Find("Hero/RightHand/SwordModel(Clone)"));
		}

		[Fact]
		public void FilledSlotHandsBackItsItemAndAnEmptyClickChangesNothing()
		{
			Click("Equipment/Weapon");
			InvGameItem sword = UIItemSlot.held;
			// The Body slot refuses the held sword, so the sword stays held and the armor stays
			// equipped.
			Click("Equipment/Body");
			Assert.Same(sword, UIItemSlot.held);
			Assert.Contains("Armor", Label("Equipment/Body"));
			// A new level-1 item with the same base item is equipped directly; clicking the weapon
			// slot then hands it back and takes the held sword.
			InvGameItem other = new InvGameItem(1, sword.baseItem);
			Equipment.Equip(other);
			Click("Equipment/Weapon");
			Assert.Same(other, UIItemSlot.held);
			Assert.Same(sword, Equipment.GetItem(InvBaseItem.Slot.Weapon));
			UIItemSlot.held = null;
			// With nothing held, clicking an empty slot changes nothing.
			Click("Storage/Slot_2");
			Assert.Null(UIItemSlot.held);
			Assert.Equal(string.Empty, Label("Storage/Slot_2"));
		}
	}
}
