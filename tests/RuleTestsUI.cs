// Rules of the screen stack, the UI values and their bridge from the game data, and the back-key actions.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTestsUI : GameTest
{
	// The back key pressed for one frame, after the given wait.
	static void Escape(float wait = 0f)
	{
		// The optional wait comes first so the press lands after the back key's one-second hold,
		// as the back-action test shows.
		if (wait > 0) Engine.Tick(wait);
		Input.keysDown.Add(KeyCode.Escape);
		Engine.Tick(Host.FrameTime);
		Input.ClearFrame();
	}

	static string Names(UIScreenManager manager, string field)
	{
		// Reads the manager's field by name. It holds either names or screens, and screens are
		// listed by their screen names, newest first as the asserts show.
		var list = Build.GetField(manager, field);
		return string.Join(",", list is List<string> ? (List<string>)list : ((List<UIScreenManager.UIScreen>)list).Select(s => s.GetScreenName()));
	}

	[Fact]
	public void ScreensStackModalsOverlayRootsResetAndBackReturnsOneStepAtATime()
	{
		UIScreenManager manager = null;
		var screens = new Dictionary<string, GameObject>();
		Engine.Build(() =>
		{
			var ui = Build.Obj("UI");
			manager = Build.Add<UIScreenManager>(ui);
			foreach (var s in new[] { "Menu", "Shop", "Dialog", "Results" })
				screens[s] = Build.Add<DefaultUIScreen>(Build.Obj(s, ui), new { screenName = s, isFirstScreen = s == "Menu", isModal = s == "Dialog", isRootScreen = s == "Menu" || s == "Results" }).gameObject;
		});
		Engine.Tick(Host.FrameTime);
		Engine.Tick(Host.FrameTime);
		// After the two start frames, only the first screen, Menu, is active.
		Assert.Equal(new[] { true, false, false, false }, screens.Values.Select(s => s.activeSelf));

		// One step a frame, as a player taps.
		Action<Action> step = act => { act(); Engine.Tick(Host.FrameTime); };
		step(() => manager.Show("Shop"));
		step(() => manager.Show("Dialog"));
		// The modal Dialog overlays Shop, so both are active. Showing Shop under it and showing an
		// unknown name change nothing, and the stack lists Dialog, Shop, Menu with the newest
		// first.
		step(() => { manager.Show("Shop"); manager.Show("Unknown"); });
		Assert.Equal("Dialog,Shop", Names(manager, "activeScreens"));
		Assert.Equal("Dialog,Shop,Menu", Names(manager, "screenStacks"));
		Assert.Equal(new[] { false, true, true, false }, screens.Values.Select(s => s.activeSelf));
		step(manager.Back);
		Assert.Equal("Shop", Names(manager, "activeScreens"));
		step(manager.Back);
		step(manager.Back);
		Assert.Equal("Menu", Names(manager, "activeScreens"));
		Assert.Equal("Menu", Names(manager, "screenStacks"));
		Assert.Equal(new[] { true, false, false, false }, screens.Values.Select(s => s.activeSelf));

		foreach (var s in new[] { "Shop", "Results", "Shop", "Dialog" }) step(() => manager.Show(s));
		// Showing the root Results drops Menu from the stack, so backing out ends on Results.
		Assert.Equal("Dialog,Shop,Results", Names(manager, "screenStacks"));
		Escape();
		// The second press comes within the same second and is ignored; only after a one-second
		// wait does the next press pop Shop.
		Escape();
		Assert.Equal("Shop", Names(manager, "activeScreens"));
		Escape(1f);
		Assert.Equal("Results", Names(manager, "activeScreens"));
	}

	[Fact]
	public void ValuesReachEveryLabelOfTheirKeyAndTheGameDataBridgeForwardsWatchedKeys()
	{
		UIDataManager manager = null;
		DefaultUIData first = null, second = null;
		UILabel label = null;
		Func<string, UILabel> Label = key =>
		{
			var l = Build.Obj(key).AddComponent<UILabel>();
			var d = Build.Add<DefaultUIData>(l.gameObject, new { label = l, dataName = key });
			if (first == null) first = d; else second = d;
			return l;
		};
		Engine.Build(() => { manager = Build.Add<UIDataManager>(Build.Obj("UIData")); label = Label("Coins"); });
		manager.ChangeValue("Coins", "5");
		UILabel late = null;
		Engine.Build(() => late = Label("Coins"));
		// A label built after the value was set receives it at creation.
		Assert.Equal(new[] { "5", "5" }, new[] { label.text, late.text });
		UnityEngine.Object.DestroyImmediate(second);
		manager.ChangeValue("Coins", "6");
		// Destroying the second binding leaves its label at "5" while the first label follows to
		// "6".
		Assert.Equal(new[] { "6", "5" }, new[] { label.text, late.text });

		var data = GameData.Instance;
		data.AddCoins(40);
		// Coin changes reach the label only after a watch is added, and adding it pushes the
		// current 40 at once.
		Assert.Equal("6", label.text);
		GameDataUIDataBridge.Instance.AddWatch("Item/Coins", "Coins");
		Assert.Equal("40", label.text);
		GameDataUIDataBridge.Instance.AddWatch("Item/Coins", "Other");
		data.AddCoins(2);
		data.AddHeartPowerUp();
		Assert.Equal("42", label.text);
		// A second watch of the same key under another name leaves that name unset, and keys that
		// are not watched stay unset.
		Assert.Null(Value("Other"));
		Assert.Null(Value("Item/Heart"));
		UnityEngine.Object.DestroyImmediate(manager.gameObject);
		data.AddCoins(1);
		Assert.Equal(43, data.CoinsCount);
	}

	[Fact]
	public void BackKeyRunsTheNewestActionThenWaitsASecondAndPoppedActionsStop()
	{
		var back = Build.Add<BackButtonActionManager>(Build.Obj("Back"));
		var ran = new List<string>();
		Action a = () => ran.Add("a"), b = () => ran.Add("b");
		back.ExecuteBackAction();
		back.RegisterBackAction(a);
		back.RegisterBackAction(a);
		back.RegisterBackAction(b);
		Escape();
		Escape();
		// The newest action, b, runs; the immediate second press is ignored, and after a second b
		// runs again. a was registered twice, so one pop of a still leaves it to run once more.
		Escape(1f);
		back.PopAction(b);
		Escape(1f);
		back.PopAction(a);
		Escape(1f);
		back.PopAction(a);
		Escape(1f);
		Assert.Equal(new[] { "b", "b", "a", "a" }, ran);
	}
}
