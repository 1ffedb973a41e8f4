// Jobs 24 to 26: the touch gestures, NGUI's inventory examples and the scene loaders, through their own classes.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class StandaloneJobTests : GameTest
{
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
		Frame(new Touch { phase = TouchPhase.Moved, position = new Vector2(100, 50), deltaPosition = new Vector2(0, -50) });
		Frame(new Touch { phase = TouchPhase.Moved, position = new Vector2(100, 0), deltaPosition = new Vector2(0, -50) });
		Assert.Equal(TouchGesture.TouchGestures.Swipe, gesture.Gesture);
		Assert.Equal(TouchGesture.SwipeDirections.Down, gesture.SwipeDirection);
		Frame(new Touch { phase = TouchPhase.Moved, position = new Vector2(40, 0), deltaPosition = new Vector2(-60, 1) });
		Frame(new Touch { phase = TouchPhase.Moved, position = new Vector2(0, 0), deltaPosition = new Vector2(-60, 1) });
		Assert.Equal(TouchGesture.SwipeDirections.Left, gesture.SwipeDirection);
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

		equipment.Replace(InvBaseItem.Slot.Head, null);
		Build.Add<EquipRandomItem>(Build.Obj("Button"), new { equipment }).SendMessage("OnClick");
		Assert.Equal("Helmet", equipment.GetItem(InvBaseItem.Slot.Head).baseItem.name);
	}

	[Fact]
	public void Job26_SceneLoadersChainTheScenes()
	{
		var loaded = new List<string>();
		Engine.RegisterScene("boot", () => { loaded.Add("boot"); Build.Add<InitialSceneLoader>(Build.Obj("Loader"), new { sceneToLoad = "splash" }); });
		Engine.RegisterScene("splash", () =>
		{
			loaded.Add("splash");
			Build.Add<SplashUIHelper>(Build.Obj("Splashes"), new { uiWhiteout = Build.Add<UITexture>(Build.Obj("Whiteout")), splashObjects = new[] { Build.Obj("Logo") },
				nextScene = "preload", delayPerSplash = 0.5f, whiteInOutDelay = 0.25f, delayBeforeDisplaySplash = 0.5f });
		});
		Engine.RegisterScene("preload", () => { loaded.Add("preload"); Build.Add<AssetPreloader>(Build.Obj("Preloader")); });
		Engine.RegisterScene("main_menu", () => { loaded.Add("main_menu"); Build.Add<UIAssembler>(Build.Obj("Assembler")); });
		Engine.RegisterScene("in-game", () => loaded.Add("in-game"));
		Engine.LoadNow("boot", false);
		for (int i = 0; i < 60; i++) Engine.Tick(Host.FrameTime);
		Assert.Equal(new[] { "boot", "splash" }, loaded);
		Assert.True(GameObject.Find("Logo").activeSelf);
		for (int i = 0; i < 60; i++) Engine.Tick(Host.FrameTime);
		Assert.Equal(new[] { "boot", "splash", "preload", "main_menu", "in-game" }, loaded);
		Assert.NotNull(GameObject.Find("Assembler"));
	}
}
