// Rules of the level chain, the segment pickers, the object pool and the coin layouts.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTestsLevel : GameTest
{
	const string Level = LevelManager<int>.LEVEL_SEGMENT;

	/// <summary>
	/// Positions are compared within a distance of 0.001.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual)
	{
		Assert.True(Vector3.Distance(expected, actual) < 1e-3f, "expected " + expected + ", got " + actual);
	}

	// A 10-long straight piece along z whose path runs from its start offset to its end offset.
	static GameObject Segment(string name)
	{
		return Build.Prefab(name, go =>
		{
			var path = go.AddComponent<LinePath>();
			path.lineSegments = new[] { new LineSegment { fromPoint = Vector3.zero, toPoint = new Vector3(0, 0, 10) } };
			// Line distances are recomputed after the segments are set, so the path knows its
			// length.
			path.UpdateLineDistances();
			Build.Add<LevelSegment>(go, new { endAlignmentOffset = new Vector3(0, 0, 10), linePath = path });
		});
	}

	static LineRunner Runner()
	{
		var go = Build.Obj("Runner", active: false);
		return Build.Add<LineRunner>(go, new { linePathAgent = go.AddComponent<LinePathAgent>() });
	}

	[Fact]
	public void LevelIsLaidBackStartSafeThenPickedPiecesAndTheRunnerStaysOnTheStart()
	{
		var pool = Build.Add<ObjectInstanceManager>(Build.Obj("Pool"));
		// All four pieces are in the pool's level category, and the picker offers only "Next" for
		// id 0.
		foreach (var name in new[] { "Start", "Safe", "Back", "Next" }) pool.AddObjectPrefab(Level, Segment(name));
		var picker = new RunnerSegmentManager();
		picker.AddSegmentNames(0, "Next");
		var level = new LevelManager<int>(pool, picker);
		var parent = Build.Obj("Level");
		parent.transform.position = new Vector3(0, 0, 50);
		level.SetParentGameObject(parent);
		var runner = Runner();

		// With these arguments the chain is Back behind Start, Start at the parent's z 50, then
		// Safe and two picked Next pieces, each 10 further on since every piece ends 10 along z;
		// the runner sits on Start with one piece, Back, behind it.
		level.CreateLevel(2, 1, "Safe", 1, "Back", "Start", runner);
		runner.UpdatePosition();
		var chain = parent.transform.Cast<Transform>().OrderBy(t => t.position.z).ToList();
		Assert.Equal(new[] { "Back", "Start", "Safe", "Next", "Next" }, chain.Select(t => t.name));
		Assert.Equal(new[] { 40f, 50f, 60f, 70f, 80f }, chain.Select(t => t.position.z));
		Assert.Same(chain[0].gameObject, level.FirstSegment.gameObject);
		Assert.Same(chain[4].gameObject, level.LastSegment.gameObject);
		Assert.Equal("Next", level.CurrentMapLoaded);
		Near(new Vector3(0, 0, 50), runner.transform.position);
		Assert.Equal(1, runner.GetPassedSegments());

		var back = level.FirstSegment.gameObject;
		// Dropping the first piece and adding one more leaves the runner in place with no passed
		// pieces, makes Start the first piece and puts the new last piece at z 90.
		level.RemoveSegment(level.FirstSegment, runner);
		level.AddNextSegment(runner);
		Near(new Vector3(0, 0, 50), runner.transform.position);
		Assert.Equal(0, runner.GetPassedSegments());
		Assert.Equal("Start", level.FirstSegment.name);
		Assert.Equal(90f, level.LastSegment.transform.position.z);
		// The dropped piece is deactivated on the next frame, and the pool hands the same object
		// back.
		Engine.Tick(Host.FrameTime);
		Assert.False(back.activeSelf);
		Assert.Same(back, pool.GetObject(Level, "Back"));

		var before = parent.transform.Cast<Transform>().ToList();
		// A start name the pool does not know makes CreateLevel throw, and the pieces of the
		// earlier chain end inactive all the same.
		Assert.Throws<System.Exception>(() => level.CreateLevel(1, 0, "Safe", 0, "Back", "Missing", runner));
		Engine.Tick(Host.FrameTime);
		Assert.All(before.Where(t => t.gameObject != back), t => Assert.False(t.gameObject.activeSelf));
	}

	[Fact]
	public void PickersChooseAmongTheNamesOfTheIdAndWeightsWinOverNames()
	{
		// The fixed seed makes the picks repeatable. "a" is added twice and "b" once, yet "a"
		// appears in 150 to 250 of 400 picks, about half, so a duplicate name adds no weight; an
		// id with no names gives null.
		Random.InitState(3);
		var plain = new RunnerSegmentManager();
		plain.AddSegmentNames(1, "a");
		plain.AddSegmentNames(1, "a");
		plain.AddSegmentNames(1, "b");
		var picks = Enumerable.Range(0, 400).Select(i => plain.GetNextSegment(1)).ToList();
		Assert.InRange(picks.Count(p => p == "a"), 150, 250);
		Assert.Equal(400, picks.Count(p => p == "a" || p == "b"));
		Assert.Null(plain.GetNextSegment(2));

		var level = new RunnerLevelSegmentManager();
		level.AddSegmentNames(1, "street");
		level.AddSegmentNames(2, "bridge");
		// Weights set for id 2 take precedence over its plain names, so every pick is "weighted".
		level.SetLevelWeights(2, "weighted", 5);
		Assert.Equal("street", level.GetNextSegment(1));
		Assert.All(Enumerable.Range(0, 20), i => Assert.Equal("weighted", level.GetNextSegment(2)));
	}

	[Fact]
	public void ObstaclePiecesGetHarderWithDistanceAndNoneReturnsWithinThreePicks()
	{
		Engine.Tick(1f);
		SharedObjectInstance shared = null;
		Engine.Build(() =>
		{
			var go = Build.Obj("Gameplay");
			shared = Build.Add<SharedObjectInstance>(go);
			Build.Add<GameplayManager>(go, new { objectInstanceManager = Build.Add<ObjectInstanceManager>(go), sharedObjectInstance = shared });
		});
		// The score system comes from the shared instance GameplayManager was given, so
		// TickMovement below changes the distance the picks depend on.
		var score = shared.GetInstance<ScoreSystem>("ScoreSystem");
		var picker = new RunnerObstacleSegmentManager();
		for (int id = 1; id <= 3; id++)
			foreach (var n in new[] { 1, 2, 3, 4 }) picker.AddSegmentNames(id, "abc"[id - 1] + n.ToString());

		Random.InitState(5);
		// At the start only group a is picked; the first four picks are all different, and the
		// next four repeat them in the same order.
		var easy = Enumerable.Range(0, 8).Select(i => picker.GetNextSegment(0)).ToList();
		Assert.All(easy, p => Assert.StartsWith("a", p));
		Assert.Equal(4, easy.Take(4).Distinct().Count());
		Assert.Equal(easy.Take(4), easy.Skip(4));
		var few = new RunnerObstacleSegmentManager();
		foreach (var n in new[] { "a1", "a2", "a3" }) few.AddSegmentNames(1, n);
		// With only three names, the picks run on a task with a two-second limit, so a picker that
		// loops forever fails the assertion instead of stopping the run; the first three picks are
		// all different.
		var fewPicks = System.Threading.Tasks.Task.Run(() => Enumerable.Range(0, 8).Select(i => few.GetNextSegment(0)).ToList());
		Assert.True(fewPicks.Wait(2000), "three recent pieces and a group of three must not hang the picker");
		Assert.Equal(3, fewPicks.Result.Take(3).Distinct().Count());

		// At 600 of movement group b can appear but c cannot; 500 more, 1100 in all, lets c
		// appear.
		score.TickMovement(600);
		var middle = Enumerable.Range(0, 60).Select(i => picker.GetNextSegment(0)).ToList();
		Assert.DoesNotContain(middle, p => p.StartsWith("c"));
		Assert.Contains(middle, p => p.StartsWith("b"));
		score.TickMovement(500);
		Assert.Contains(Enumerable.Range(0, 60).Select(i => picker.GetNextSegment(0)), p => p.StartsWith("c"));

		var onlyEasy = new RunnerObstacleSegmentManager();
		foreach (var n in new[] { "a1", "a2", "a3", "a4" }) onlyEasy.AddSegmentNames(1, n);
		// At the distance reached above, a picker with names only for id 1 returns null for some
		// of its 30 picks.
		Assert.Contains(null, Enumerable.Range(0, 30).Select(i => onlyEasy.GetNextSegment(0)));
	}

	[Fact]
	public void PoolMakesFromPrefabStoresAfterItsFramesAndHandsStoredObjectsBack()
	{
		var pool = Build.Add<ObjectInstanceManager>(Build.Obj("Pool"));
		pool.AddObjectPrefab("POWER_UPS", Build.Prefab("Coin", go => { }));
		// An unknown name or category gives null, and each get with nothing stored makes a new
		// instance named after the prefab.
		Assert.Null(pool.GetObject("POWER_UPS", "Gem"));
		Assert.Null(pool.GetObject("OBSTACLE", "Coin"));
		var a = pool.GetObject("POWER_UPS", "Coin");
		var b = pool.GetObject("POWER_UPS", "Coin");
		Assert.NotSame(a, b);
		Assert.Equal("Coin", a.name);

		// Storing with 2 frames keeps the object active through one frame and deactivates it under
		// the pool on the second; getting it back reactivates it and takes it out of the pool's
		// hierarchy.
		pool.StoreObject("POWER_UPS", a, 2);
		Engine.Tick(Host.FrameTime);
		Assert.True(a.activeSelf);
		Engine.Tick(Host.FrameTime);
		Assert.False(a.activeSelf);
		Assert.Same(pool.transform, a.transform.parent);
		Assert.Same(a, pool.GetObject("POWER_UPS", "Coin"));
		Assert.True(a.activeSelf);
		Assert.Null(a.transform.parent);

		// While the pool's own object is inactive, storing deactivates the object at once instead
		// of after the frames.
		pool.gameObject.SetActive(false);
		pool.StoreObject("POWER_UPS", b, 5);
		Assert.False(b.activeSelf);
		Assert.Same(b, pool.GetObject("POWER_UPS", "Coin"));

		pool.gameObject.SetActive(true);
		var got = new List<GameObject>();
		// With nothing stored, three of the four Coin requests are answered during the calls and
		// the fourth on the next frame; the Gem request adds nothing.
		for (int i = 0; i < 4; i++) pool.GetObjectAsync("POWER_UPS", "Coin", got.Add);
		pool.GetObjectAsync("POWER_UPS", "Gem", got.Add);
		Assert.Equal(3, got.Count);
		Engine.Tick(Host.FrameTime);
		Assert.Equal(4, got.Count);
	}

	[Fact]
	public void ObstacleCoinsFollowAMirroredJumpArcAboveTheContainer()
	{
		var go = Build.Obj("Arc");
		var container = Build.Obj("Coins", go);
		container.transform.position = new Vector3(1, 7, 30);
		// With 10 up and 20 down the arc peaks 10²/(2·20) = 2.5 up, and coins 2 apart at forward
		// speed 10 are 0.2 s apart: 2.5 − ½·20·0.2² = 2.1 and 2.5 − ½·20·0.4² = 0.9. Each point
		// sits 0.05 higher, at the container's x and z ± 2k, not at its y of 7.
		var arc = Build.Add<CoinObstaclePopulator>(go, new { jumpVelocity = 10f, gravity = -20f, distancePerCoin = 2f, forwardVelocity = 10f, coinContainer = container.transform });
		var points = arc.GetCoinPositions();
		Assert.Equal(5, points.Length);
		Near(new Vector3(1, 2.55f, 30), points[0]);
		Near(new Vector3(1, 2.15f, 32), points[1]);
		Near(new Vector3(1, 2.15f, 28), points[2]);
		Near(new Vector3(1, 0.95f, 34), points[3]);
		// The next pair, 0.6 s from the peak, would lie at 2.5 − 3.6 = −1.1, and no such points
		// are returned.
		Near(new Vector3(1, 0.95f, 26), points[4]);

		// A positive gravity leaves only the peak point.
		Build.Set(arc, new { gravity = 20f });
		Assert.Single(arc.GetCoinPositions());
	}

	[Fact]
	public void LineCoinsAreSpacedAlongTheLocalLineAndGoBackToThePoolWhenDisabled()
	{
		// The populator's coin prefab is registered under the resource path "Pickable/Coin".
		Engine.RegisterResource("Pickable/Coin", Build.Prefab("Coin", g => { }));
		var pool = Build.Add<ObjectInstanceManager>(Build.Obj("Pool"));
		pool.SetObstacleSelections(new RunnerObstacleSegmentManager());
		var go = Build.Obj("Line");
		go.transform.position = new Vector3(0, 0, 10);
		go.transform.rotation = Quaternion.Euler(0, 90, 0);
		var line = Build.Add<CoinLinePopulator>(go, new { distancePerCoin = 0.5f });
		// With no line points the single coin sits at the object's position, raised 0.05.
		Near(new Vector3(0, 0.05f, 10), line.GetCoinPositions().Single());

		// The path starts at the object's origin and runs through the local points, turned 90°
		// about y so local z becomes world x and local x becomes world −z: local (0,0,1) lands at
		// world (1,0,10), and at 0.5 spacing the six points end at z 8.5.
		line.linePoint = new[] { new Vector3(0, 0, 1), new Vector3(2, 0, 1) };
		var points = line.GetCoinPositions();
		Assert.Equal(6, points.Length);
		Near(new Vector3(0, 0.05f, 10), points[0]);
		Near(new Vector3(1, 0.05f, 10), points[2]);
		Near(new Vector3(1, 0.05f, 9), points[4]);
		Near(new Vector3(1, 0.05f, 8.5f), points[5]);

		// Spawned coins are children of the line object, at exactly the computed points.
		line.SpawnCoins();
		var coins = go.transform.Cast<Transform>().Select(t => t.gameObject).ToList();
		Assert.Equal(points, coins.Select(c => c.transform.position));
		// The detached coin is unaffected when the line object is disabled, while the others are
		// deactivated and moved under the pool on the next frame.
		coins[0].transform.parent = null;
		go.SetActive(false);
		Engine.Tick(Host.FrameTime);
		Assert.True(coins[0].activeSelf);
		Assert.All(coins.Skip(1), c => { Assert.False(c.activeSelf); Assert.Same(pool.transform, c.transform.parent); });
		NoErrors();
	}
}
