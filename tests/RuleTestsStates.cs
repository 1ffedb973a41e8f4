// Rules of the state machines, the property modifier script and each power-up's duration.
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Logs every lifecycle call as "start old&gt;new", "update state" or "end old&gt;new". The Enum
/// overloads serve the abstract machine and the Phase ones the simple machine.
/// </summary>
public class StateLog : MonoBehaviour, AbstractStateMachine.IStateFunctions, ISimpleStateFunctions<StateLog.Phase>
{
	public enum Phase { Idle, Run, Stop }
	public List<string> calls = new List<string>();
	public void StartState(Enum oldState, Enum newState) { calls.Add("start " + oldState + ">" + newState); }
	public void UpdateState(Enum state) { calls.Add("update " + state); }
	public void EndState(Enum oldState, Enum newState) { calls.Add("end " + oldState + ">" + newState); }
	public void StartState(Phase oldState, Phase newState) { calls.Add("start " + oldState + ">" + newState); }
	public void UpdateState(Phase state) { calls.Add("update " + state); }
	public void EndState(Phase oldState, Phase newState) { calls.Add("end " + oldState + ">" + newState); }
}

public class ModA : MonoBehaviour, IPropertyModifier
{
	public List<string> calls = new List<string>();
	public void StartModifier() { calls.Add("start"); }
	public void UpdateModifier() { calls.Add("update"); }
	public void EndModifier() { calls.Add("end"); }
	public void PauseModifier() { calls.Add("pause"); }
	public void UnpaseModifier() { calls.Add("unpause"); }
}

/// <summary>
/// Behaves as ModA but has its own class name, which is the name the script starts and ends it by
/// in these tests.
/// </summary>
public class ModB : ModA { }

public class RuleTestsStates : GameTest
{
	[Fact]
	public void MachineStartsEndsAndUpdatesOnlyTheRegisteredStatesAndIgnoresARepeat()
	{
		GameplayStateMachine machine = null;
		StateLog intro = null, play = null;
		Engine.Build(() =>
		{
			var go = Build.Obj("Machine");
			intro = go.AddComponent<StateLog>();
			play = go.AddComponent<StateLog>();
			machine = Build.Add<GameplayStateMachine>(go, new { stateObjects = new[] {
				new AbstractStateMachine.State { stateID = 1, stateObject = intro }, new AbstractStateMachine.State { stateID = 2, stateObject = play } } });
		});
		// Before any frame the machine reports Initialize, and a frame alone sends nothing to the
		// registered objects.
		Assert.Equal(GameplayStateMachine.GameState.Initialize, machine.CurrentState);
		Engine.Tick(Host.FrameTime);
		Assert.Empty(intro.calls);
		machine.StartStateMachine(GameplayStateMachine.GameState.Intro);
		Assert.True(machine.HasStarted);
		Engine.Tick(Host.FrameTime);
		machine.StartGame();
		machine.GameProper();
		machine.StopGame();
		machine.PauseGame();
		Engine.Tick(Host.FrameTime);
		// The logs show that id 1 is Intro and id 2 is GameStart: intro gets its start, one update
		// from the frame and its end. GameProper and PauseGame are expected to change nothing
		// here, so the state stays Stopped and the last frame updates no one.
		Assert.Equal(new[] { "start Initialize>Intro", "update Intro", "end Intro>GameStart" }, intro.calls);
		Assert.Equal(new[] { "start Intro>GameStart", "end GameStart>Stopped" }, play.calls);
		Assert.Equal(GameplayStateMachine.GameState.Stopped, machine.CurrentState);

		machine.AddStateObject(3, machine);
		machine.AddStateObject(1, play);
		machine.AddStateObject(4, play);
		// Registering the machine itself under 3 adds nothing, and a second id 1 adds no entry, so
		// only 4 joins.
		Assert.Equal(new[] { 1, 2, 4 }, Array.ConvertAll(machine.stateObjects, s => s.stateID));
		machine.ChangeState(GameplayStateMachine.GameState.Restart);
		// Restart has id 4, where play is now registered, so the change from Stopped starts it.
		Assert.Equal("start Stopped>Restart", play.calls[play.calls.Count - 1]);
		machine.RemoveStateObject(1);
		Assert.Equal(new[] { 2, 4 }, Array.ConvertAll(machine.stateObjects, s => s.stateID));
		machine.ChangeState(GameplayStateMachine.GameState.Intro);
		Assert.Equal(3, intro.calls.Count);
	}

	[Fact]
	public void SimpleMachineRunsTheSameLifecycleOnItsOwnUpdateCall()
	{
		var run = Build.Obj("Log").AddComponent<StateLog>();
		var idle = Build.Obj("Log").AddComponent<StateLog>();
		var machine = new SimpleStateMachine<StateLog.Phase>();
		machine.AddStateFunction(StateLog.Phase.Run, run);
		machine.AddStateFunction(StateLog.Phase.Run, idle);
		machine.AddStateFunction(StateLog.Phase.Idle, idle);
		// Before Start an update logs nothing. A change to the unchanged first value, Idle, still
		// runs end and then start on its function.
		machine.UpdateStateMachine();
		machine.ChangeState(StateLog.Phase.Idle);
		Assert.Equal(new[] { "end Idle>Idle", "start Idle>Idle" }, idle.calls);
		machine.Start(StateLog.Phase.Run);
		// Start followed by a change to the same state leaves a single start on run, from Idle.
		// Stop has no function, so the last update logs nothing while the state still reads Stop.
		machine.ChangeState(StateLog.Phase.Run);
		machine.UpdateStateMachine();
		machine.ChangeState(StateLog.Phase.Stop);
		machine.UpdateStateMachine();
		Assert.Equal(new[] { "start Idle>Run", "update Run", "end Run>Stop" }, run.calls);
		Assert.Equal(StateLog.Phase.Stop, machine.CurrentState);
	}

	[Fact]
	public void ModifiersStartOnceUpdateUnlessPausedAndEndOnceByNameInstanceOrClear()
	{
		PropertyModifierScript script = null;
		ModA a = null;
		ModB b = null;
		Engine.Build(() =>
		{
			var go = Build.Obj("Player");
			a = go.AddComponent<ModA>();
			b = go.AddComponent<ModB>();
			script = Build.Add<PropertyModifierScript>(go, new { propertyModifiers = new MonoBehaviour[] { a, b } });
		});
		// Before any modifier starts, the active list is null rather than empty; after a clear it
		// is an empty list.
		Assert.Null(script.GetActiveModifiers());
		// Ending a modifier that is not running, starting one twice and starting an unknown name
		// each add nothing, as a's log opens with a single start.
		script.EndPropertyModifier("ModA");
		script.StartPropertyModifier("ModA");
		script.StartPropertyModifier("ModA");
		script.StartPropertyModifier("Missing");
		Assert.True(script.HasPropertyModifier("ModA"));
		Assert.False(script.HasPropertyModifier("ModB"));
		Engine.Tick(Host.FrameTime);
		// A second pause adds no call, and the frame while paused sends no update; one unpause
		// lets the next frame update again.
		script.PauseModifiers();
		script.PauseModifiers();
		Engine.Tick(Host.FrameTime);
		script.UnpaseModifiers();
		Engine.Tick(Host.FrameTime);
		script.StartPropertyModifier("ModB");
		// Active names come back in start order. b ends with only start and end, since no frame
		// ran while it was active.
		Assert.Equal(new[] { "ModA", "ModB" }, script.GetActiveModifiers());
		script.EndPropertyModifier("ModA");
		script.EndPropertyModifier("ModA");
		script.EndPropertyModifier(b);
		Assert.Equal(new[] { "start", "update", "pause", "unpause", "update", "end" }, a.calls);
		Assert.Equal(new[] { "start", "end" }, b.calls);

		script.StartPropertyModifier("ModA");
		script.StartPropertyModifier("ModB");
		script.ClearPropertyModifiers();
		Assert.Empty(script.GetActiveModifiers());
		Assert.Equal("end", a.calls[a.calls.Count - 1]);
		Assert.Equal("end", b.calls[b.calls.Count - 1]);

		var smog = Build.Add<SmogModifier>(Build.Obj("Smog"), new { smogColor = new Color(1, 0, 0) });
		smog.StartModifier();
		// After three seconds the fog color equals the modifier's smog color.
		Engine.Tick(3f);
		Assert.Equal(new Color(1, 0, 0), RenderSettings.fogColor);
	}

	PropertyModifierScript script;

	// Seconds (one a frame) until the modifier has ended.
	int Lasts(string name)
	{
		script.StartPropertyModifier(name);
		int seconds = 0;
		// Counts whole one-second ticks until the name is no longer active. The cap of 100 bounds
		// the loop, so a modifier that never ends reads as 100.
		while (script.HasPropertyModifier(name) && seconds < 100) { Engine.Tick(1f); seconds++; }
		return seconds;
	}

	[Fact]
	public void PowerUpsLastTheirBasePlusTheirOwnUpgradeAndTenMoreWithTheExtender()
	{
		Engine.RegisterResource("VFX/Coin Spark", Build.Prefab("Coin Spark", g => { }));
		Engine.RegisterResource("VFX/Powerup Spark", Build.Prefab("Powerup Spark", g => { }));
		Engine.RegisterResource("Skins/plain", new Material("plain"));
		Engine.RegisterResource("Characters/Miguel", Build.Prefab("Miguel", g =>
		{
			g.AddComponent<Animator>();
			Build.Add<CharacterVfxManager>(g, new { characterVfxScripts = new MonoBehaviour[0] });
			Build.Add<CharacterSkinManager>(g, new { skinResourceLocations = new[] { "plain" }, characterRenderer = g.AddComponent<Renderer>() });
		}));
		DashModifier dash = null;
		LineRunner runner = null;
		CharacterContainerManager character = null;
		GameObject magnet = null, barrier = null;
		Engine.Build(() =>
		{
			var ui = Build.Obj("UI");
			Build.Add<UICustomManager>(ui);
			Build.Add<UIVisibilityManager>(ui);
			Build.Add<RunnerAbilityCountdownCustom>(ui, new { bar = Build.Obj("Bar", ui).AddComponent<UISprite>(), abilityIcon = Build.Obj("Icon", ui).AddComponent<UISprite>() });
			Build.Add<ItemSpawnerManager>(ui, new { itemList = new ItemSpawnerManager.ItemData[0] });
			var hidden = Build.Obj("Runner", active: false);
			runner = Build.Add<LineRunner>(hidden, new { linePathAgent = hidden.AddComponent<LinePathAgent>(), speed = 3f });
			var player = Build.Obj("Player");
			character = Build.Add<CharacterContainerManager>(player, new { characterContainer = player });
			script = player.AddComponent<PropertyModifierScript>();
			magnet = Build.Obj("Magnet", player, active: false);
			barrier = Build.Obj("Barrier", player, active: false);
			// The durations below show that append is read by upgrade level: level 0 adds 0
			// seconds and level 3 adds 3.
			var append = new[] { 0f, 1f, 2f, 3f };
			dash = Build.Add<DashModifier>(player, new { propertyModifier = script, laneRunnerController = hidden.AddComponent<LaneRunnerController>(), lineRunner = runner,
				barrier, runSpeed = 20f, headStartDurationValue = 3f, dashDurationValue = 4f, upgradeAppendDuration = append });
			Build.Set(script, new { propertyModifiers = new MonoBehaviour[] { dash,
				Build.Add<DoubleScoreModifier>(player, new { propertyModifier = script, doubleScoreDuration = 5f, upgradeAppendDuration = append }),
				Build.Add<MagnetModifier>(player, new { propertyModifier = script, magnetArea = magnet, magnetDuration = 6f, upgradeAppendDuration = append }),
				Build.Add<GravityShoesModifier>(player, new { propertyModifier = script, characterContainerManager = character, gravityShoesDuration = 7f, upgradeAppendDuration = append }),
				Build.Add<BlinkModifier>(player, new { propertyModifier = script, characterContainerManager = character, blinkDuration = 2f, blinkLengthValue = 0.5f }) } });
		});
		Engine.Tick(Host.FrameTime);
		var data = GameData.Instance;
		// Agila is raised to level 1, double score to 2 and the piggy bank to 3; gravity shoes
		// keep level 0.
		data.UpgradeAgilaDuration();
		data.UpgradeDoubleScoreDuration(); data.UpgradeDoubleScoreDuration();
		data.UpgradePiggyBankDuration(); data.UpgradePiggyBankDuration(); data.UpgradePiggyBankDuration();

		// The extender adds its ten seconds only while it is the equipped skill: not before it is owned, nor while merely owned.
		for (int step = 0; step < 3; step++)
		{
			int extra = step == 2 ? 10 : 0;
			// Double score lasts 5 + append[2] = 7 seconds, the magnet 6 + append[3] = 9 from the
			// piggy bank level, and gravity shoes 7 + 0. The dash lasts 4 + append[1] = 5 from the
			// Agila level.
			Assert.Equal(5 + 2 + extra, Lasts("DoubleScoreModifier"));
			Assert.Equal(6 + 3 + extra, Lasts("MagnetModifier"));
			Assert.Equal(7 + 0 + extra, Lasts("GravityShoesModifier"));
			dash.SetDashDuration();
			Assert.Equal(4 + 1 + extra, Lasts("DashModifier"));
			// A dash that ends leaves a blink running, so the blink is ended before the next
			// measurement starts.
			script.EndPropertyModifier("BlinkModifier");
			dash.SetHeadStartDuration();
			// The head start lasts its 3 seconds alone, with no upgrade and, even on the last
			// step, no extender.
			Assert.Equal(3, Lasts("DashModifier"));
			script.EndPropertyModifier("BlinkModifier");
			// The extender is bought after step 0 and equipped after step 1.
			if (step == 0) data.SetPowerUpExtender(); else data.SetSkill("PowerUpExtender");
		}

		script.StartPropertyModifier("DashModifier");
		script.StartPropertyModifier("MagnetModifier");
		script.StartPropertyModifier("GravityShoesModifier");
		// While dashing, the runner takes runSpeed 20, the barrier and magnet area are shown, and
		// gravity is half of -9.81.
		Assert.Equal(new object[] { 20f, true, true, -9.81f / 2 }, new object[] { runner.GetSpeed(), barrier.activeSelf, magnet.activeSelf, Physics.gravity.y });
		while (script.HasPropertyModifier("DashModifier")) Engine.Tick(1f);
		Assert.True(script.HasPropertyModifier("BlinkModifier"));
		script.ClearPropertyModifiers();
		// Clearing returns the runner to its own speed of 3, hides both objects and restores full
		// gravity; the character's renderer is on after the blink.
		Assert.Equal(new object[] { 3f, false, false, -9.81f, true }, new object[] { runner.GetSpeed(), barrier.activeSelf, magnet.activeSelf, Physics.gravity.y, character.CharacterRenderer.enabled });
		NoErrors();
	}
}
