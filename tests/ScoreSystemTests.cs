/*
 * Checks when ScoreSystem's multiplier rises with collected coins and how the coins are scored.
 */
using UnityEngine;
using Xunit;

public class ScoreSystemTests
{
	[Fact]
	public void MultiplierRisesAtItsThresholdsAndStopsAtTheLast()
	{
		var score = new ScoreSystem(new[] { 0, 2, 4 }, 0.5f, 1f);
		Assert.False(score.TickCoinsCollected(1));
		Assert.True(score.TickCoinsCollected(1));
		Assert.Equal(2, score.Multiplier);
		Assert.False(score.TickCoinsCollected(3));
		Assert.False(score.TickCoinsCollected(1));
		Assert.Equal(2, score.Multiplier);
		// Both first coins score 1, since the rise applies only from the next tick, so the later
		// four coins score 2 each.
		Assert.Equal(1 + 1 + 3 * 2 + 1 * 2, score.TotalScore);
	}
}
