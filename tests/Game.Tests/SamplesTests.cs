/*
 * Loads scene 2 to check three things. The ball moves relative to the camera's facing. The
 * character's equip script applies known item IDs and then removes itself. Items move between the
 * equipment slot, the storage slot and the model under WeaponPoint.
 */
using UnityEngine;
using Xunit;

// Jobs 24 and 25: the sample scene.
public class SamplesTests : SceneTest
{
	[Fact]
	public void BallIsPushedAlongTheCameraForwardAndJumps()
	{
		Load(2);
		// With the camera looking toward +x and downward, forward input must give the ball +x
		// speed with no z or y speed.
		Find("MainCamera").transform.LookAt(new Vector3(10, 5, -10));
		Run("axis Vertical 1", "frames 10");
		Vector3 velocity = Find("Ball").rigidbody.velocity;
		Assert.True(velocity.x > 0);
		Assert.Equal(0f, velocity.z, 4);
		Assert.Equal(0f, velocity.y);
		Run("button Jump 1", "frames 5", "axis Vertical 0", "button Jump 0");
		Assert.True(Find("Ball").rigidbody.velocity.y > 0);
	}

	[Fact]
	public void EquipItemsEquipsKnownIdsAndRemovesItself()
	{
		Load(2);
		Run("frames 1");
		// An unknown item ID only logs a warning. After the first frame the script is gone, the
		// sword is equipped, and its model hangs under WeaponPoint.
		Assert.True(Printed("warning: Can't resolve the item ID of 9"));
		Assert.Null(Get<EquipItems>("Character"));
		Assert.Equal("Sword", Get<InvEquipment>("Character").GetItem(InvBaseItem.Slot.Weapon).baseItem.name);
		Assert.Equal("SwordModel(Clone)", Find("WeaponPoint").transform.GetChild(0).name);
	}

	[Fact]
	public void ItemsMoveBetweenEquipmentStorageAndTheHand()
	{
		Load(2);
		Run("frames 1");
		InvEquipment equipment = Get<InvEquipment>("Character");
		InvGameItem sword = equipment.GetItem(InvBaseItem.Slot.Weapon);
		// Clicking the equipment slot picks the sword up, emptying the slot and removing the
		// model. Clicking storage drops it there, and the reverse pair of clicks puts it back.
		Run("send EquipmentSlot OnClick", "frames 1");
		Assert.Null(equipment.GetItem(InvBaseItem.Slot.Weapon));
		Assert.Equal(0, Find("WeaponPoint").transform.childCount);
		Run("send StorageSlot OnClick");
		Assert.Same(sword, Get<UIItemStorage>("Storage").GetItem(0));
		Run("send StorageSlot OnClick", "send EquipmentSlot OnClick");
		Assert.Null(Get<UIItemStorage>("Storage").GetItem(0));
		Assert.Same(sword, equipment.GetItem(InvBaseItem.Slot.Weapon));
		Assert.Equal("SwordModel(Clone)", Find("WeaponPoint").transform.GetChild(0).name);

		Run("send RandomItemButton OnClick", "frames 1");
		InvGameItem weapon = equipment.GetItem(InvBaseItem.Slot.Weapon);
		// A random item may land in the shield slot instead, so either the weapon changed or a
		// shield appeared.
		Assert.True(weapon != sword || equipment.GetItem(InvBaseItem.Slot.Shield) != null);
		Assert.Equal(weapon.baseItem.attachment.name + "(Clone)", Find("WeaponPoint").transform.GetChild(0).name);
	}
}
