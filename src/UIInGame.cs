/*
 * Runs the in-game HUD: distance, gold, multiplier and heart labels read from UIInGameDataManager
 * and GameData, the two pregame boost buttons, overlay text, and a power-up countdown shown on a
 * SegmentedBarTimer. BeginPowerUpCountDown starts a timed power-up that Update drains only while
 * the state is GameStart, and expiry is reported back to the data manager. OnEnable resets the
 * boost flags, greys out boosts with no stock, starts ambient sound and points the back button at
 * the pause menu, which OnDisable undoes.
 */
using UnityEngine;

public class UIInGame : UIScreen
{
	
	[SerializeField]private UILabel distanceLabel;
	[SerializeField]private UILabel goldLabel;
	[SerializeField]private UILabel multiplierLabel;
	
	[SerializeField] private UISprite multiplierPercentFill;
	
	[SerializeField] private SegmentedBarTimer segmentedBarTimer;


	
	[SerializeField] private UILabel distanceBoosterAmount;
	[SerializeField] private UILabel scoreBoosterAmount;
	private bool activatedTsinelas;
	private bool activatedMulti;
	
	[SerializeField] private TextOverlayUIHelper textOverlayUI;
	
	[SerializeField] private GameObject heartPrompt;
	[SerializeField] private UILabel heartLabel;

	[SerializeField] private Animator multiplierAnimator;
	
	private float remainingTime;
	private float duration;
	
	private bool countingDown;
	
	private string activePowerUp;
	
	[SerializeField] private UISprite pregameDistanceBoostButton;
	[SerializeField] private UISprite pregameScoreBoostButton;
	[SerializeField] private UISprite pregameDistanceBoostIcon;
	[SerializeField] private UISprite pregameScoreBoostIcon;
	
	#region UIFunctions
		public void StartUI()
		{
			try
			{
				// If this throws, as when the scene is started without the main menu, the
				// exception is logged and skipped so that RestartUI still runs.
				StMan.TellMeBabyThatImDoneLoading();
				segmentedBarTimer.gameObject.SetActive(false);
			}
			catch(System.Exception)
			{
				Debug.Log("Not played via main menu");
			}

			RestartUI();
		}
		
		public void RestartUI()
		{
			
			UpdateUI();
			
			distanceBoosterAmount.text = GameData.Instance.StartBoostCount.ToString();

			scoreBoosterAmount.text = GameData.Instance.ScoreBoostCount.ToString();
			
			// Clearing these flags lets each boost be used once again in the next run.
			activatedTsinelas = false;
			activatedMulti = false;
		}
		
		public void UpdateUI()
		{
			UIInGameDataManager manager = UIInGameDataManager.GetInstance();
			
			distanceLabel.text = manager.DistanceTravelled.ToString() + "m";
			
			goldLabel.text = manager.GoldCollected.ToString();
			
			multiplierLabel.text = "x" + manager.Multiplier.ToString();
			
			multiplierPercentFill.fillAmount = manager.MultiplierPercent;

			heartLabel.text = GameData.Instance.HeartCount.ToString();
			
		}
		
		
		//functions for the buttons
		public void ActivateTsinelas()
		{
			GameData data = GameData.Instance;

			// Requires stock, no earlier use this run, and a state other than GameStart; a
			// successful use sets activatedTsinelas, which blocks repeats until RestartUI or
			// OnEnable.
			if(data.StartBoostCount > 0 
			   && activatedTsinelas == false 
			   && (!GameplayManager.Instance.StateMachine.CurrentState.Equals(GameplayStateMachine.GameState.GameStart)))
			//can only do if game state is sa behind line and treading
			{
				SoundManager.GetInstance().PlayPregameDistanceBoost();

				data.UseStartBoostPowerUp();
				GameplayManager.Instance.SetPrestartDash();
				activatedTsinelas = true;
				
				distanceBoosterAmount.text = GameData.Instance.StartBoostCount.ToString();
			}
		}

		//functions for the buttons
		public void ActivatePregameMultiplier()
		{
			GameData data = GameData.Instance;
			
			// The same three conditions as ActivateTsinelas, applied to the score boost count and
			// activatedMulti.
			if(data.ScoreBoostCount > 0 
			   && activatedMulti == false 
			   && (!GameplayManager.Instance.StateMachine.CurrentState.Equals(GameplayStateMachine.GameState.GameStart)))
			//can only do if game state is sa behind line and treading
			{
				SoundManager.GetInstance().PlayPregameMultiplierBoost();

				data.UseScoreBoostPowerUp();
				GameplayManager.Instance.SetPrestartMultiplier();
				activatedMulti = true;
				
				scoreBoosterAmount.text = GameData.Instance.ScoreBoostCount.ToString();
			}
		}

		
		public void AnimateMultiplier()
		{
			multiplierAnimator.Play("scale_emphasis");
		}
		
		public void BringUpHeartsPrompt()
		{
			heartPrompt.SetActive(true);
		}
		
		public void BringUpPauseMenu()
		{
			// The back button opens the pause menu only during GameStart and does nothing in other
			// states.
			if(GameplayManager.Instance.StateMachine.CurrentState.Equals(GameplayStateMachine.GameState.GameStart))
			{
				StMan.BringUpPauseMenu();
			}
		}
	#endregion

	#region MonoBehaviour
		
		void OnEnable()
		{
			activatedTsinelas = false;
			activatedMulti = false;
			distanceBoosterAmount.text = GameData.Instance.StartBoostCount.ToString();
			scoreBoosterAmount.text = GameData.Instance.ScoreBoostCount.ToString();
			heartPrompt.SetActive(true);
			
			
			// Only the colours change here; the count check in ActivateTsinelas and
			// ActivatePregameMultiplier is what refuses the use.
			if(GameData.Instance.StartBoostCount <= 0)
			{
				pregameDistanceBoostButton.color = Color.grey;	
				pregameDistanceBoostIcon.color = Color.grey;	
			}
			else
			{
				pregameDistanceBoostButton.color = Color.white;	
				pregameDistanceBoostIcon.color = Color.white;
			}
			
			if(GameData.Instance.ScoreBoostCount <= 0)
			{
				pregameScoreBoostButton.color = Color.grey;	
				pregameScoreBoostIcon.color = Color.grey;
			}
			else
			{
				pregameScoreBoostButton.color = Color.white;	
				pregameScoreBoostIcon.color = Color.white;
			}
			
			
			SoundManager.GetInstance().PlayLoopingAmbientSfx();		// #### AUDIO START
			BackButtonActionManager.Instance.RegisterBackAction(BringUpPauseMenu);
		}
		
		void OnDisable()
		{
			SoundManager.GetInstance().StopLoopingAmbientSfx();
			
			if(BackButtonActionManager.Instance != null)
			{
				BackButtonActionManager.Instance.PopAction(BringUpPauseMenu);
			}
		}
		// Update is called once per frame
		void Update () 
		{
			if(GameplayManager.Instance.StateMachine.CurrentState.Equals(GameplayStateMachine.GameState.GameStart))
			{
				// The remainingTime >= 0 test stops draining after expiry; 0.01 left with a 0.02 s
				// frame gives -0.01, which fires PowerUpHasExpired once, and later frames skip
				// this block.
				if(countingDown && remainingTime >= 0)
				{
					remainingTime -= Time.deltaTime;
					
					if(remainingTime <= 0)
					{
						PowerUpHasExpired(activePowerUp);
					}
					
					UpdateTimerUI();
				}
			}
		}
		
		public void UpdateTimerUI()
		{
			segmentedBarTimer.UpdateValue(remainingTime, duration);
		}
		
		public void PowerUpHasExpired(string pExpiringPowerUp)
		{
			// Only the power-up currently tracked can end the countdown; a name that doesn't match
			// leaves it running.
			if(activePowerUp == pExpiringPowerUp)
			{
				countingDown = false;
				UIInGameDataManager.GetInstance().PowerUpHasExpired();
				segmentedBarTimer.gameObject.SetActive(false);
			}
		}
		
		public SegmentedBarTimer GetSegmentBarTimer()
		{
			return segmentedBarTimer;
		}
		
		public void BeginPowerUpCountDown(float pDuration, string pActivePowerup)
		{
			// A new power-up replaces any running one: the bar is shown again and refilled green
			// through Reset, and the remaining time starts at the full duration.
			activePowerUp = pActivePowerup;
			segmentedBarTimer.gameObject.SetActive(true);
			segmentedBarTimer.Reset();
			countingDown = true;
			duration = pDuration;
			remainingTime = duration;
		}
		
	#endregion

	#region OverLayTextFunctions
		
		public void SetOverlayText(string text)
		{
			// Null or empty text hides the overlay; any other text first shows it, which runs its
			// OnEnable slide and timer reset, and then sets the text.
			if(text == null || text.Length == 0)
				textOverlayUI.HideText();
			else
			{
				textOverlayUI.ShowText();
				textOverlayUI.SetText(text);
			}
				
		}
	#endregion
	
}
