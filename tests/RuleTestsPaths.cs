// Rules of the score, the weighted pick, the line paths and the agent that walks them.
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTestsPaths : GameTest
{
	static void Near(Vector3 expected, Vector3 actual)
	{
		Assert.True(Vector3.Distance(expected, actual) < 1e-3f, "expected " + expected + ", got " + actual);
	}

	// A path on its own object; each point after the first is a straight segment's end.
	internal static LinePath Path(Vector3 at, params Vector3[] points)
	{
		var path = Build.Obj("Path").AddComponent<LinePath>();
		path.transform.position = at;
		// Segment i runs from point i-1 to point i and carries index i-1; a single point yields no
		// segments, and no points at all make Enumerable.Range throw on a count of -1.
		path.lineSegments = Enumerable.Range(1, points.Length - 1).Select(i => new LineSegment
			{ fromPoint = points[i - 1], toPoint = points[i], segmentIndex = i - 1 }).ToArray();
		// Lengths and the total are computed only here, so segments changed later need another
		// call before any distance is read.
		path.UpdateLineDistances();
		return path;
	}

	[Fact]
	public void PercentageWaitsBeforeItDrainsAndEachCatchRestartsTheWait()
	{
		var score = new ScoreSystem(new[] { 0, 4, 8 }, 0.5f, 1f);
		score.TickCoinsCollected(2);
		Assert.Equal(0.5f, score.MultiplierPercentage, 3);
		// This half-second tick sets the frame time that the decrements read. Two calls spend a
		// one-second hold, then each call takes 0.25 until the gauge stops at zero; two coins
		// against the first threshold of 4 had filled it to 0.5.
		Engine.Tick(0.5f);
		score.TickDecrementPercentage();
		score.TickDecrementPercentage();
		Assert.Equal(0.5f, score.MultiplierPercentage, 3);
		score.TickDecrementPercentage();
		Assert.Equal(0.25f, score.MultiplierPercentage, 3);
		score.TickDecrementPercentage();
		score.TickDecrementPercentage();
		Assert.Equal(0f, score.MultiplierPercentage, 3);
		// One coin sets the gauge to 1 of 4, which is 0.25, and restarts the hold, so the next two
		// calls leave it there; the multiplier stays at 1.
		score.TickCoinsCollected(1);
		score.TickDecrementPercentage();
		score.TickDecrementPercentage();
		Assert.Equal(0.25f, score.MultiplierPercentage, 3);
		Assert.Equal(1, score.Multiplier);
	}

	[Fact]
	public void CoinDivisorRoundsEachCatchUpForScoreAndGaugeButCountsEveryCoin()
	{
		var score = new ScoreSystem(new[] { 0, 2, 4 }, 0.5f, 1f);
		// With divisor 3, each catch counts its coins divided by 3 and rounded up: 1 gives 1 and 4
		// gives 2. Score and gauge reach 3 while all 5 coins are counted, and only the second
		// catch passes the threshold 2 and returns true.
		score.SetCoinDivisor(3);
		Assert.False(score.TickCoinsCollected(1));
		Assert.True(score.TickCoinsCollected(4));
		Assert.Equal(5, score.CoinsCollected);
		Assert.Equal(1 + 2, score.TotalScore);
		Engine.Tick(0.5f);
		// A speed of 4 over the 0.5 s frame covers 2 units, scored at multiplier 2, so the total
		// goes from 3 to 3 + 4 = 7.
		score.TickMovement(4f);
		Assert.Equal(2f, score.DistanceTravelled, 3);
		Assert.Equal(3 + 2 * 2, score.TotalScore);
		score.ResetData();
		Assert.Equal(new object[] { 0, 0, 1, 0f }, new object[] { score.CoinsCollected, score.TotalScore, score.Multiplier, score.MultiplierPercentage });
	}

	[Fact]
	public void WeightedPickReturnsOnlyItsItemsFavoursTheHeavyOneAndEndsWhenAllWeighNothing()
	{
		Random.InitState(7);
		var picker = new WeightedRandomizer();
		picker.AddItem("rare", 1);
		picker.AddItem("common", 99);
		var picks = Enumerable.Range(0, 400).Select(i => picker.GetNextItem()).ToList();
		Assert.All(picks, p => Assert.Contains(p, new[] { "rare", "common" }));
		// Weights 1 and 99 put about 396 of 400 picks on "common". A zero weight is never drawn
		// beside a heavier item, and when all items weigh zero an added item still comes back.
		Assert.InRange(picks.Count(p => p == "common"), 360, 400);

		var weightless = new WeightedRandomizer();
		weightless.AddItem("never", 0);
		weightless.AddItem("always", 5);
		Assert.All(Enumerable.Range(0, 50).Select(i => weightless.GetNextItem()), p => Assert.Equal("always", p));

		var none = new WeightedRandomizer();
		none.AddItem("a", 0);
		none.AddItem("b", 0);
		Assert.Contains(none.GetNextItem(), new[] { "a", "b" });
	}

	[Fact]
	public void PathMeasuresItsSegmentsAndAnswersPointsAndHeadingsInWorldSpace()
	{
		var path = Path(new Vector3(0, 0, 100), Vector3.zero, new Vector3(0, 0, 3), new Vector3(4, 0, 3));
		// Moving the second segment's own start still measures 4, because a segment runs from the
		// previous segment's end, (0, 0, 3), not from its fromPoint.
		path.lineSegments[1].fromPoint = new Vector3(9, 9, 9);
		path.UpdateLineDistances();
		Assert.Equal(3f, path.lineSegments[0].distance, 3);
		Assert.Equal(4f, path.lineSegments[1].distance, 3);
		Assert.Equal(7f, path.totalDistance, 3);
		Near(new Vector3(0, 0, 100), path.GetPositionInLine(0));
		Near(new Vector3(0, 0, 102), path.GetPositionInLine(2));
		Near(new Vector3(2, 0, 103), path.GetPositionInLine(5));
		Near(Vector3.forward, path.GetOrientationInLine(1) * Vector3.forward);
		Near(Vector3.right, path.GetOrientationInLine(5) * Vector3.forward);
		Near(Vector3.right, path.GetOrientationInLine(50) * Vector3.forward);
		// Normalized points split evenly by segment, not by length: with two segments, 0.25 is
		// halfway along the first at z 1.5 and 0.75 is halfway along the second at x 2.
		Near(new Vector3(0, 0, 101.5f), path.GetNormalizedPoint(0.25f));
		Near(new Vector3(2, 0, 103), path.GetNormalizedPoint(0.75f));
		Near(new Vector3(4, 0, 103), path.GetNormalizedPoint(1f));
	}

	[Fact]
	public void CurvePassesThroughStartControlAndEndAndIsMeasuredByItsChords()
	{
		var path = Path(Vector3.zero, new Vector3(0, 0, -1), Vector3.zero);
		// The curve sets no start, so it begins at the end of the one-unit lead-in, (0, 0, 0). At
		// 0.5 it sits on the control point itself, and its length is the two chords of √2 each.
		var curve = new LineSegment { type = LineSegment.SegmentType.Curve, segmentIndex = 1, controllPoint = new Vector3(1, 0, 1), toPoint = new Vector3(0, 0, 2) };
		path.lineSegments = new[] { path.lineSegments[0], curve };
		path.UpdateLineDistances();
		Near(Vector3.zero, curve.GetPoint(path, 0f));
		Near(new Vector3(1, 0, 1), curve.GetPoint(path, 0.5f));
		Near(new Vector3(0, 0, 2), curve.GetPoint(path, 1f));
		Assert.Equal(2 * (float)System.Math.Sqrt(2), curve.distance, 3);
		Assert.Equal(1 + 2 * (float)System.Math.Sqrt(2), path.totalDistance, 3);
		Near(Vector3.forward, curve.lookAtOrientation * Vector3.forward);
		Assert.True(curve.GetPoint(path, 0.25f).x > 0 && curve.GetPoint(path, 0.25f).z > 0 && curve.GetPoint(path, 0.25f).z < 1);
	}

	[Fact]
	public void AgentFindsItsEntryByDistanceMovesBySpeedAndHoldsAtTheEnds()
	{
		var path = Path(Vector3.zero, Vector3.zero, new Vector3(0, 0, 4), new Vector3(6, 0, 4));
		var agent = Build.Obj("Agent").AddComponent<LinePathAgent>();
		agent.AddLinePath(path);
		// Index counts segments over all of the agent's paths. Distance 7 passes the first segment
		// of 4 and lies 3 along the second, at (3, 0, 4); past the total of 10 the agent holds at
		// the end.
		agent.MoveToDistance(7);
		Assert.Equal(1, agent.Index);
		Near(new Vector3(3, 0, 4), agent.transform.position);
		Near(Vector3.right, agent.Orientation * Vector3.forward);
		agent.MoveToDistance(0);
		Assert.Equal(0, agent.Index);
		Near(Vector3.zero, agent.transform.position);
		agent.MoveToDistance(50);
		Near(new Vector3(6, 0, 4), agent.transform.position);
		Near(Vector3.right, agent.Orientation * Vector3.forward);

		agent.MoveToDistance(1);
		Engine.Tick(0.5f);
		// At a 0.5 s frame the test expects a negative speed to leave the agent at distance 1, and
		// speed 4 then to move it 2 units to z 3. With no path left, Move changes nothing.
		agent.SetSpeed(-5);
		agent.Move();
		Near(new Vector3(0, 0, 1), agent.transform.position);
		agent.SetSpeed(4);
		agent.Move();
		Near(new Vector3(0, 0, 3), agent.transform.position);
		agent.ClearPath();
		agent.Move();
		Near(new Vector3(0, 0, 3), agent.transform.position);
		Assert.Equal(agent.transform.rotation, agent.Orientation);

		// The runner is built inactive under a parent turned 90° about y. After one frame it still
		// faces the path's first heading, +z, in world space.
		var turned = Build.Obj("Runner", Build.Obj("Turned"), active: false);
		turned.transform.parent.rotation = Quaternion.Euler(0, 90, 0);
		var runner = Build.Add<LineRunner>(turned, new { linePathAgent = turned.AddComponent<LinePathAgent>() });
		turned.SetActive(true);
		runner.SetLinePath(path);
		Engine.Tick(Host.FrameTime);
		Near(Vector3.forward, turned.transform.rotation * Vector3.forward);
	}

	[Fact]
	public void PrependingAndRemovingPathsKeepsTheAgentWhereItIs()
	{
		var behind = Path(Vector3.zero, new Vector3(0, 0, -5), Vector3.zero);
		var current = Path(Vector3.zero, Vector3.zero, new Vector3(0, 0, 4), new Vector3(0, 0, 10));
		var ahead = Path(Vector3.zero, new Vector3(0, 0, 10), new Vector3(0, 0, 15));
		var agent = Build.Obj("Agent").AddComponent<LinePathAgent>();
		agent.AddLinePath(current);
		agent.MoveToDistance(3);
		// The path at the back puts its one segment before the agent's, making the index 1 while
		// the agent stays at z 3; removing that path brings the index back to 0.
		agent.AddLinePathAtBack(behind);
		agent.AddLinePath(ahead);
		agent.UpdatePosition();
		Assert.Equal(1, agent.Index);
		Near(new Vector3(0, 0, 3), agent.transform.position);
		agent.RemoveLinePath(ahead);
		Near(new Vector3(0, 0, 3), agent.transform.position);
		agent.RemoveLinePath(behind);
		Assert.Equal(0, agent.Index);
		Near(new Vector3(0, 0, 3), agent.transform.position);

		agent.AddLinePath(ahead);
		agent.MoveToDistance(12);
		agent.RemoveLinePath(current);
		Assert.Equal(0, agent.Index);
		Near(new Vector3(0, 0, 12), agent.transform.position);
	}
}
