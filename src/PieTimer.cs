/*
 * Runs a radial countdown: BeginCountdown sets both the total and the remaining time, each
 * unpaused frame drains it, and reaching zero clamps it and calls the revive screen's
 * GoToResultsScreen once.
 */
using UnityEngine;

public class PieTimer : MonoBehaviour {
    
	[SerializeField] private UIReviveScreen reviveScreen;
	private bool countingDown;
	private bool paused;
	private float duration;
	private float remainingTime;
	
	[SerializeField]
	private UISprite fillSprite;
    
	
	// Update is called once per frame
	void Update () {
		if(countingDown && !paused)
		{
			remainingTime -= Time.deltaTime;
			
			if(remainingTime <= 0f)
			{
				remainingTime = 0f;
				countingDown = false;
				
			}
			
			// The fill shrinks from 1 to 0; for example, a duration of 10 with 2.5 s left gives
			// 0.25.
			fillSprite.fillAmount = remainingTime / duration;
			
			
			if(!countingDown)
			{
				EndCountdownTimer();
			}
		}
	}
	
	public void BeginCountdown(float pDuration)
	{
		countingDown = true;
		remainingTime = pDuration;
		duration = pDuration;
	}
	
	public void EndCountdownTimer()
	{
		reviveScreen.GoToResultsScreen();
	}
	
	public void Pause()
	{
		paused = true;
	}
	
	public void Resume()
	{
		paused = false;
	}
}
