/*
 * Tracks a run's distance, coins and a float total score scaled by a multiplier. Each movement
 * tick adds speed times frame time. Each coin pickup adds the coin count divided by the coin
 * divisor, rounded up. Pickups also fill a multiplier bar, whose per-coin step is one over the
 * requirement for the current multiplier; a full bar raises the multiplier and empties. After
 * waitToDecrement seconds without a coin, TickDecrementPercentage drains the bar each frame.
 */
using UnityEngine;

public class ScoreSystem {
	public int CoinsCollected { get; private set; }
	public float DistanceTravelled { get; private set; }
	/// <summary>
	/// For example, 25 coins give CeilToInt(2.5) = 3 points.
	/// </summary>
	public int Points{get{return Mathf.CeilToInt(CoinsCollected*0.1f);}}
	public int TotalScore{get{return Mathf.CeilToInt(_totalScore);}}
	public int Multiplier {get; private set;}
	public float MultiplierPercentage {get; private set;}

    private int[] multiplierRequirementData;
    private float percentageDecrement;
    private float waitToDecrement;

	private float _totalScore = 0;
    private float coinDivisor = 1;

	private float percentageIncrement;
	private float decrementDuration;

	public ScoreSystem(int[] multiplierRequirementData, float percentageDecrement, float waitToDecrement) {
		this.multiplierRequirementData = multiplierRequirementData;
		this.percentageDecrement = percentageDecrement;
		this.waitToDecrement = waitToDecrement;
		ResetData();
	}

	public void ResetData() {
		_totalScore = 0;
		CoinsCollected = 0;
		DistanceTravelled = 0;
		
		Multiplier = 1;
		// Index 1 is read here, so the requirement array needs at least two entries; no code here
		// reads index 0.
		this.percentageIncrement = 1f/multiplierRequirementData[this.Multiplier];

		MultiplierPercentage = 0;
		decrementDuration = this.waitToDecrement;
	}

    public void SetCoinDivisor(float divisor)
    {
        this.coinDivisor = divisor;
    }

    public void TickMovement(float speed) {
        DistanceTravelled += speed * Time.deltaTime;
        _totalScore += speed * Time.deltaTime * Multiplier;
	}

	//Add Score Multiplier
	private bool IncreaseMultiplier() {
		// The top multiplier is Length - 1; at that cap, the bar keeps its value and no raise is
		// reported.
		if (this.Multiplier >= multiplierRequirementData.Length - 1) {
			return false;
		}
		this.Multiplier++;
		this.percentageIncrement = 1f/multiplierRequirementData[this.Multiplier];
		this.MultiplierPercentage = 0;
		return true;
	}

	private bool TickMultiplierPercentage(int quantity) {
		MultiplierPercentage += quantity * percentageIncrement;
		if (MultiplierPercentage >= 1) {
			return IncreaseMultiplier();
		}
		return false;
	}

	private void DecreaseMultiplierPercentage() {
		if (MultiplierPercentage <= 0) {
			return;
		}

		MultiplierPercentage -= percentageDecrement * Time.deltaTime;

		if (MultiplierPercentage < 0) {
			MultiplierPercentage = 0;
		}
	}

	//Standard Collection
	public bool TickCoinsCollected(int quantity) {
		decrementDuration = this.waitToDecrement;
		CoinsCollected += quantity;
        // With a divisor of 2, picking up 3 coins adds Ceil(1.5) = 2 times the multiplier, plus
        // two steps of bar progress.
        _totalScore += Mathf.CeilToInt(quantity / coinDivisor) * Multiplier;
        return TickMultiplierPercentage(Mathf.CeilToInt(quantity / coinDivisor));
	}
	
	//Coin Point Timing - Decrease if waitToDecrement limit is reached and no coin is collected
	public void SetPercentDecrement(float percentageDecrement) {
		this.percentageDecrement = percentageDecrement;
	}

	//Tick Percentage Decrement
	public void TickDecrementPercentage() {
        if (decrementDuration > 0)
        {
			decrementDuration -= Time.deltaTime;
		} else {
			DecreaseMultiplierPercentage();
		}

	}

    public void SetMultiplier(int multiplier)
    {
        Multiplier = multiplier;
    }
}
