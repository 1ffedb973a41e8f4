// Jobs 24 to 26: the touch gestures and NGUI's inventory examples through their own classes, and the scene loaders through the host's start.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class StandaloneJobTests : GameTest
{
	/// <summary>
	/// Feeds the given touches to Input for one engine tick of Host.FrameTime, then clears them so
	/// they never carry over into the next call.
	/// </summary>
	static void Frame(params Touch[] touches)
	{
		Input.touches.AddRange(touches);
		Engine.Tick(Host.FrameTime);
		Input.ClearFrame();
	}

	[Fact]
	public void Job24_TouchesBecomeATapThenASwipeWithItsDirection()
	{
		var gesture = Build.Obj("Touch").AddComponent<TouchGesture>();
		var seen = new List<TouchGesture.TouchGestures>();
		gesture.OnChangeGesture += g => seen.Add(g.Gesture);
		gesture.StartInput();
		Frame();
		Frame(new Touch { phase = TouchPhase.Began, position = new Vector2(100, 100) });
		Assert.Equal(TouchGesture.TouchGestures.Tap, gesture.Gesture);
		// Two moves of 50 units down along y each; the swipe is asserted only after the second.
		Frame(new Touch { phase = TouchPhase.Moved, position = new Vector2(100, 50), deltaPosition = new Vector2(0, -50) });
		Frame(new Touch { phase = TouchPhase.Moved, position = new Vector2(100, 0), deltaPosition = new Vector2(0, -50) });
		Assert.Equal(TouchGesture.TouchGestures.Swipe, gesture.Gesture);
		Assert.Equal(TouchGesture.SwipeDirections.Down, gesture.SwipeDirection);
		// Each delta is mostly negative x (-60 against 1 in y), so the direction is expected to
		// change to Left despite the small vertical part.
		Frame(new Touch { phase = TouchPhase.Moved, position = new Vector2(40, 0), deltaPosition = new Vector2(-60, 1) });
		Frame(new Touch { phase = TouchPhase.Moved, position = new Vector2(0, 0), deltaPosition = new Vector2(-60, 1) });
		Assert.Equal(TouchGesture.SwipeDirections.Left, gesture.SwipeDirection);
		// Ending the touch is expected to reset both the gesture and the swipe direction to None.
		Frame(new Touch { phase = TouchPhase.Ended });
		Assert.Equal(TouchGesture.TouchGestures.None, gesture.Gesture);
		Assert.Equal(TouchGesture.SwipeDirections.None, gesture.SwipeDirection);
	}

	[Fact]
	public void Job25_InventoryExamplesEquipItems()
	{
		var database = Build.Add<InvDatabase>(Build.Obj("Database"));
		database.items.Add(new InvBaseItem { id = 7, name = "Helmet", slot = InvBaseItem.Slot.Head, minItemLevel = 2, maxItemLevel = 4 });
		var player = Build.Obj("Player");
		Build.Add<EquipItems>(player, new { itemIDs = new[] { 7 } });
		// One tick lets EquipItems equip its IDs, after which it is expected to have removed
		// itself.
		Engine.Tick(Host.FrameTime);
		var equipment = player.GetComponent<InvEquipment>();
		var worn = equipment.GetItem(InvBaseItem.Slot.Head);
		Assert.Equal("Helmet", worn.baseItem.name);
		Assert.InRange(worn.itemLevel, 2, 4);
		Assert.Null(player.GetComponent<EquipItems>());

		var slot = Build.Add<UIEquipmentSlot>(Build.Obj("Slot"), new { equipment, slot = InvBaseItem.Slot.Head });
		slot.SendMessage("OnClick");
		Assert.Null(equipment.GetItem(InvBaseItem.Slot.Head));
		slot.SendMessage("OnClick");
		Assert.Same(worn, equipment.GetItem(InvBaseItem.Slot.Head));

		// The head slot is emptied first; with the Helmet as the database's only item, any random
		// pick must be it.
		equipment.Replace(InvBaseItem.Slot.Head, null);
		Build.Add<EquipRandomItem>(Build.Obj("Button"), new { equipment }).SendMessage("OnClick");
		Assert.Equal("Helmet", equipment.GetItem(InvBaseItem.Slot.Head).baseItem.name);
	}

	[Fact]
	public void Job26_TheHostStartsThroughTheSplashAndThePreloaderToTheMenuWithTheRunsScreens()
	{
		Start(null, 30);
		Assert.True(GameObject.Find("Logo").activeSelf);
		Assert.Null(UIScreenManager.Instance);
		host.Frames(80);
		Assert.Null(GameObject.Find("Logo"));
		Assert.Null(GameObject.Find("InitialSceneLoader"));
		Assert.Equal("MainMenu", TopScreen);
		// Besides the menu, each screen used during a run is expected to be registered by now.
		Assert.All(new[] { "Loading", "InGame", "Pause", "Revive", "Result" }, name => Assert.NotNull(UIScreenManager.Instance.Get(name)));
	}
}
