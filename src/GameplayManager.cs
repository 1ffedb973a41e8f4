/*
 * Coordinates gameplay and is reached through a static instance. Awake builds the level managers
 * and score system and registers them for the state classes; a delayed start opens the in-game
 * screen and starts the state machine in Initialize. InitializeGame spawns the player once and
 * resets each run. HandleCollision and HandleItemPickup turn physics and pickup events into state
 * changes, score and effects. StopAllVehicles and ResumeAllVehicles freeze and resume scene
 * objects around a pause, and prestart flags set before a run are consumed when GameStart begins.
 */
using UnityEngine;
using System.Collections;

public class GameplayManager : MonoBehaviour {
	
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so Instance is null before Awake and after
	/// destruction.
	/// </summary>
	private static GameplayManager _instance;

	[SerializeField]
	private GameplayStateMachine stateMachine;

	[SerializeField]
	private ObjectInstanceManager objectInstanceManager;

	[SerializeField]
	private GameObject runnerCharacterPrefab;

	[SerializeField]
	private SharedObjectInstance sharedObjectInstance;

	private LevelManager<int> obstacleManager;
	private LevelManager<int> environmentManager;
	/// <summary>
	/// The player-related fields stay null until the first InitializeGame call creates the
	/// character.
	/// </summary>
	private PlayerControls playerControls;
	private LineRunner lineRunner;
	private LaneRunnerController laneRunnerController;

	private ScoreSystem scoreSystem;
	/// <summary>
	/// Per-run flags so each prestart boost is bought at most once; InitializeGame clears them.
	/// </summary>
	private bool prestartDash;
	private bool prestartMultiplier;
	
	public static GameplayManager Instance { get { return _instance; } }
	public GameplayStateMachine StateMachine { get { return stateMachine; } }
	public int SessionCoins { get { return scoreSystem.CoinsCollected; } }
	public int SessionDistance { get { return (int) scoreSystem.DistanceTravelled; } }
	public int SessionTotalScore { get { return scoreSystem.TotalScore; } }
	public bool IsRestart { get; private set; }
	/// <summary>
	/// Set to 1 by InitializeGame for a fresh run and incremented on each continue.
	/// </summary>
	public int restartCount = 1;
	/// <summary>
	/// Returns null until InitializeGame has created the character.
	/// </summary>
	public Transform PlayerTransform { get { if (laneRunnerController == null) { return null; } return laneRunnerController.transform; } }
	public bool ShownResultFlag { get; set; }
	public bool ShownReviveFlag { get; set; }

	void Awake() {
		_instance = this;

		// Each selections object is shared: the instance manager and the matching level manager
		// receive the same one.
		var obstacleSelections = new RunnerObstacleSegmentManager();
		objectInstanceManager.SetObstacleSelections(obstacleSelections);	
		var levelSelections = new RunnerLevelSegmentManager();
		objectInstanceManager.SetLevelSelections(levelSelections);

		obstacleManager = new LevelManager<int>(objectInstanceManager, obstacleSelections);
		obstacleManager.SetParentGameObject(gameObject);
		environmentManager = new LevelManager<int>(objectInstanceManager, levelSelections);
		environmentManager.SetParentGameObject(gameObject);

		scoreSystem = new ScoreSystem(new int[]{ 0, 40, 60, 80, 100, 120, 140, 160, 180, 200, 0 }, 0.03f, 1);
		scoreSystem.SetCoinDivisor(3);

		// Registered under the keys the state classes pass to GetInstance; the player's components
		// are added later by InitializeGame.
		sharedObjectInstance.AddObjectInstance("ObstacleManager", obstacleManager);
		sharedObjectInstance.AddObjectInstance("EnvironmentManager", environmentManager);
		sharedObjectInstance.AddObjectInstance("ScoreSystem", scoreSystem);

		transform.position = Vector3.zero;
	}

	// Use this for initialization
	void Start () {
		StartCoroutine(DelayedStart());
	}

	// Update is called once per frame
	void Update ()
	{
		// GetKey is true on every frame the key is held, so DoubleScore is called repeatedly while
		// P is down.
		if(Input.GetKey (KeyCode.P))
			laneRunnerController.DoubleScore();
	}

	/// <summary>
	/// Waits 2 seconds before showing the in-game screen and starting the state machine in
	/// Initialize, whose StartState then calls InitializeGame.
	/// </summary>
	IEnumerator DelayedStart() {
		yield return new WaitForSeconds(2f);

		UIScreenManager.Instance.Show("InGame");
		StateMachine.StartStateMachine(GameplayStateMachine.GameState.Initialize);

		SoundManager.GetInstance().PlayLoopingAmbientSfx();
	}

	/// <summary>
	/// The other managers are null-checked so teardown continues if they no longer exist.
	/// </summary>
	void OnDestroy() {		
		_instance = null;

		if(obstacleManager != null) {
			obstacleManager.ClearParentGameObject();
		}
		if(environmentManager != null) {
			environmentManager.ClearParentGameObject();
		}

		if(ApplicationMain.Instance != null) {
			ApplicationMain.Instance.SetAudioSource(true);
		}

		if(SoundManager.GetInstance() != null) {
			SoundManager.GetInstance().StopLoopingAmbientSfx();
		}
	}

	/// <summary>
	/// PauseGame acts only in GameStart, so these application events change nothing in any other
	/// state.
	/// </summary>
	void OnApplicationPause() {
		StateMachine.PauseGame();
	}

	void OnApplicationFocus() {
		StateMachine.PauseGame();
	}

	public void SetPrestartDash() {
		// Refused when no start boosts are owned, one is already bought for this run, or the run
		// has begun; the boost is spent here but applied later by CheckPrestartDash.
		if(GameData.Instance.StartBoostCount <= 0 || prestartDash || StateMachine.CurrentState.Equals(GameplayStateMachine.GameState.GameStart)) {
			return;
		}
		GameData.Instance.UseStartBoostPowerUp();
		prestartDash = true;
	}

	public void SetPrestartMultiplier() {
		// Same guard as the dash, but the effect is immediate: the multiplier is set to 3 and
		// shown in the HUD.
		if(GameData.Instance.ScoreBoostCount <= 0 || prestartMultiplier || StateMachine.CurrentState.Equals(GameplayStateMachine.GameState.GameStart)) {
			return;
		}
		GameData.Instance.UseScoreBoostPowerUp();
		prestartMultiplier = true;
		scoreSystem.SetMultiplier(3);
		SoundManager.GetInstance().PlayPregameMultiplierBoost();
		UICustomManager.Instance.Get<RunnerMultiplierCustom>().SetMultiplier(scoreSystem.Multiplier);
	}

	public void HandleCollision(Collision collision) {
		// Collisions count only during GameStart, so hits during countdowns, pause or after death
		// are ignored.
		if(!StateMachine.CurrentState.Equals(GameplayStateMachine.GameState.GameStart)) {
			return;
		}

		Vector3 localPoint;
		Vector3 otherOffset;
		float contactAngle;
		for (int i = 0; i < collision.contacts.Length; i++) {
			// contactAngle is the absolute angle of the contact point in this collider's local X-Z
			// plane, from 0 to 180 degrees. A point at local (1,0,0) gives 0 and one at (0,0,1)
			// gives 90, so a value below 5 or above 175 means a contact along local X.
			localPoint = collision.contacts[i].thisCollider.transform.InverseTransformPoint(collision.contacts[i].point);
			otherOffset = collision.transform.position - collision.contacts[i].thisCollider.transform.position;
			contactAngle = Mathf.Abs(Mathf.Atan2(localPoint.z, localPoint.x) * Mathf.Rad2Deg);
			// Contacts with Player-tagged colliders are skipped entirely, including the
			// doubleJumped reset.
			if (collision.contacts[i].otherCollider.tag == "Player") {
				continue;
			}
			if (collision.contacts[i].otherCollider.tag == "Safe") {
				// A side contact with a Safe object cancels any lane change in progress.
				if(contactAngle > 175f || contactAngle < 5f) {
					if(laneRunnerController.IsChangingLane) {
						laneRunnerController.CancelChangeLane();
					}
				}
				// otherOffset.y below zero means the other object's position is lower than this
				// collider's, so the runner has landed on it.
				if(otherOffset.y < 0f) {
					laneRunnerController.StopJump();
				}
			}
			else if (collision.contacts[i].otherCollider.tag == "Ground") {
				laneRunnerController.StopJump();
			}
			else {
				if (laneRunnerController.IsDashing && !laneRunnerController.IsInvunurable) {
					laneRunnerController.Blink();
					collision.transform.parent.gameObject.SetActive(false);
					laneRunnerController.EmitSmoke();
					SoundManager.GetInstance().PlayCrashWithAgila();
					break;
				}
				if(laneRunnerController.IsInvunurable) {
					collision.transform.parent.gameObject.SetActive(false);
					laneRunnerController.EmitSmoke();
					break;
				}
				// While blinking the hit is ignored and the loop goes on to the next contact.
				if(!laneRunnerController.IsBlinking) {
					Debug.Log("IS DEAD!!! Cause of death: " + collision.contacts[i].otherCollider.tag);
					StateMachine.StopGame();
					// A manhole hides the character and plays a fall effect instead of smoke.
					if(collision.contacts[i].otherCollider.tag.Equals("manhole")) {
						laneRunnerController.HideCharacter();
						laneRunnerController.EmitFall();
					}
					else {
						laneRunnerController.EmitSmoke();
					}
					TSPlugin.Instance.LogEvent("cause-of-death-" + collision.contacts[i].otherCollider.tag, false);
					break;
				}
			}
			// Reached for Safe and Ground contacts and for obstacle hits while blinking.
			laneRunnerController.doubleJumped = false;
		}
		
	}

	public void HandleItemPickup(string itemTag) {
		if(itemTag == "Coin") {
			// A coin is worth 3, or 6 under double score, and the amount goes to both GameData and
			// the score system; when TickCoinsCollected returns true, the multiplier-up feedback
			// plays instead of the coin sound.
			var amount = laneRunnerController.IsDoubleScore ? 6 : 3;
			GameData.Instance.AddCoins(amount);
			if(scoreSystem.TickCoinsCollected(amount)) {
				UICustomManager.Instance.Get<RunnerMultiplierCustom>().PlayEmphasisAnimation();
				SoundManager.GetInstance().PlayMultiplierUp();
			}
			else {
				SoundManager.GetInstance().PlayPickUpCoins();
			}
			UICustomManager.Instance.Get<RunnerDistanceCoinsCustom>().SetCoinCount(scoreSystem.CoinsCollected);
			UICustomManager.Instance.Get<RunnerMultiplierCustom>().SetMultiplier(scoreSystem.Multiplier);
		}
		else if(itemTag == "EnergyDrink") {
			laneRunnerController.Dash();
			SoundManager.GetInstance().PlayPickUpAgila();
			ItemSpawnerManager.Instance.DisableSpawnItem();
			TSPlugin.Instance.LogEvent("pick-up-agila", false);
		}
		else if(itemTag == "Heart") {
			GameData.Instance.AddHeartPowerUp();
			// Stopping and restarting by name resets the 3-second hide timer on repeated pickups;
			// StopCoroutine with a string only stops coroutines started with the string overload,
			// so both calls use the name.
			StopCoroutine("DelayHideHeart");
			UIVisibilityManager.Instance.Show("GameHeart");
			StartCoroutine("DelayHideHeart");
			SoundManager.GetInstance().PlayPickUpHeart();
		}
		else if(itemTag == "Piggy") {
			laneRunnerController.Magnet();
			SoundManager.GetInstance().PlayPickUpPiggyBack();
			ItemSpawnerManager.Instance.DisableSpawnItem();
			TSPlugin.Instance.LogEvent("pick-up-piggy", false);
		}
		else if(itemTag == "Sun") {
			laneRunnerController.DoubleScore();
			SoundManager.GetInstance().PlayPickUpDoubleScore();
			ItemSpawnerManager.Instance.DisableSpawnItem();
			TSPlugin.Instance.LogEvent("pick-up-booster", false);
		}
		else if(itemTag == "GravityShoes") {
			laneRunnerController.GravityShoes();
			SoundManager.GetInstance().PlayGravityShoes();
			ItemSpawnerManager.Instance.DisableSpawnItem();
			TSPlugin.Instance.LogEvent("pick-up-gravity-shoes", false);
		}
	}

	IEnumerator DelayHideHeart() {
		yield return new WaitForSeconds(3);
		UIVisibilityManager.Instance.Hide("GameHeart");
	}

	public void InitializeGame(bool isContinue) {
		// The character is spawned only once per manager and reused afterwards. Its components are
		// registered under the keys the state classes look up, and it is parented to this object.
		if(lineRunner == null) {
			var playerGO = Instantiate(runnerCharacterPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			lineRunner = playerGO.GetComponent<LineRunner>();
			sharedObjectInstance.AddObjectInstance("LineRunner", lineRunner);
			playerControls = playerGO.GetComponent<PlayerControls>();
			sharedObjectInstance.AddObjectInstance("PlayerControls", playerControls);
			laneRunnerController = playerGO.transform.FindChild("Character").GetComponent<LaneRunnerController>();
			sharedObjectInstance.AddObjectInstance("LaneRunnerController", laneRunnerController);
			playerGO.transform.parent = transform;

			ApplicationMain.Instance.SetAudioSource(false);
		}

		//reset data in UI
		IsRestart = isContinue;
		// A fresh run resets the score and HUD, shows the prestart power-up panel and sets
		// restartCount to 1. A continue keeps the score, hides the panel at once and counts the
		// restart.
		if (!isContinue) {
			scoreSystem.ResetData();
			UICustomManager.Instance.Get<RunnerDistanceCoinsCustom>().SetCoinCount(0);
			UICustomManager.Instance.Get<RunnerDistanceCoinsCustom>().SetDistance(0);
			UICustomManager.Instance.Get<RunnerMultiplierCustom>().SetFill(0);
			UICustomManager.Instance.Get<RunnerMultiplierCustom>().SetMultiplier(1);
			UIVisibilityManager.Instance.Show("PrestartPowerup");
			restartCount = 1;
		}
		else {
			UIVisibilityManager.Instance.FastHide("PrestartPowerup");
			restartCount++;
		}

		// In both cases the path and level are rebuilt from the starting lane pieces, with speed 0
		// and controls off until GameStart starts movement and enables input.
		lineRunner.ClearPath();

		laneRunnerController.ShowCharacter();

		obstacleManager.CreateLevel(1, 0, "StartingLane", 1, "StartingLane", "StartingLane", lineRunner);
		environmentManager.CreateLevel(1, 0, "StartingLane_Level", 1, "StartingLane_Level", "StartingLane_Level", null);
		
		lineRunner.SetSpeed(0.0f);
		lineRunner.UpdatePosition();
		playerControls.enabled = false;
		
		prestartDash = false;
		prestartMultiplier = false;
		laneRunnerController.Reset();

		UIVisibilityManager.Instance.FastShow("GameHeart");
		UIVisibilityManager.Instance.FastHide("PowerupMeter");

		MrtSpawner.Instance.Reset();

		// Time scale and gravity go back to 1 and -9.81 on Y, so values set earlier do not carry
		// into the new run.
		Time.timeScale = 1f;
		Physics.gravity = Vector3.up * -9.81f;

		SoundManager.GetInstance().SetMusicPitch(1f);		
		VfxManager.GetInstance().HideAgilaVfx();
		VfxManager.GetInstance().HideDoubleCoinsVfx();
		VfxManager.GetInstance().HideAllCoinVfx();
		VfxManager.GetInstance().HideAllPowerUpVfx();

		ShownResultFlag = false;
		ShownReviveFlag = false;

		// Analytics logs only the first equipped skill that matches, in this order.
		if(GameData.Instance.EquipedSkill("DoubleJump")) {
			TSPlugin.Instance.LogEvent("equip-double-jump", false);
		}
		else if(GameData.Instance.EquipedSkill("SlowTime")) {
			TSPlugin.Instance.LogEvent("equip-slo-mo", false);
		}
		else if(GameData.Instance.EquipedSkill("PowerUpExtender")) {
			TSPlugin.Instance.LogEvent("equip-powerup-extender", false);
		}
		else if(GameData.Instance.EquipedSkill("ScoringMachine")) {
			TSPlugin.Instance.LogEvent("equip-scoring-machine", false);
		}
		else {
			TSPlugin.Instance.LogEvent("equip-none", false);
		}
		// Sets up the ability button for the equipped skill; passive skills get no callback, and
		// ScoringMachine also changes the score system's percent decrement.
		if(GameData.Instance.EquipedSkill("None")) {
			UICustomManager.Instance.Get<RunnerAbilityUseButtonCustom>().gameObject.SetActive(false);
		}
		else {
			var ability = UICustomManager.Instance.Get<RunnerAbilityUseButtonCustom>();
			ability.gameObject.SetActive(true);
			if(GameData.Instance.EquipedSkill("DoubleJump")) {
				ability.SetAbility(laneRunnerController.DoubleJump, "doublejump", 10f, RunnerAbilityUseButtonCustom.AbilityTypes.Auto);
			}
			else if(GameData.Instance.EquipedSkill("SlowTime")) {
				ability.SetAbility(laneRunnerController.StartSlowTime, "slowtime", 10f, RunnerAbilityUseButtonCustom.AbilityTypes.Active);
			}
			else if(GameData.Instance.EquipedSkill("CosmicCharge")) {
				ability.SetAbility(laneRunnerController.Charge, "cosmiccharge", 10f, RunnerAbilityUseButtonCustom.AbilityTypes.Active);
			}
			else if(GameData.Instance.EquipedSkill("PowerUpExtender")) {
				ability.SetAbility(null, "powerupextender", 10f, RunnerAbilityUseButtonCustom.AbilityTypes.Passive);
			}
			else if(GameData.Instance.EquipedSkill("ScoringMachine")) {
				ability.SetAbility(null, "scoringmachine", 10f, RunnerAbilityUseButtonCustom.AbilityTypes.Passive);
				scoreSystem.SetPercentDecrement(0.01f);
			}	
		}
	}

	/// <summary>
	/// FindObjectsOfType returns only the active objects present at this moment, so vehicles that
	/// appear afterwards are not paused here.
	/// </summary>
	public void StopAllVehicles() {
		MrtSpawner.Instance.Pause();

		var vehicles = FindObjectsOfType<VehicleMoving>();
		for (int i = 0; i < vehicles.Length; i++) {
			vehicles[i].IsPaused = true;
		}

		var mmdas = FindObjectsOfType<MMDABehaviour>();
		for (int i = 0; i < mmdas.Length; i++) {
			mmdas[i].Pause();
		}

		VfxManager.GetInstance().PauseAgilaVfx();
		ItemCollisonHandler.Pause();
	}

	/// <summary>
	/// Reverses StopAllVehicles step by step; the Unpause state calls it when its countdown reaches
	/// the last second.
	/// </summary>
	public void ResumeAllVehicles() {
		MrtSpawner.Instance.Unpause();

		var vehicles = FindObjectsOfType<VehicleMoving>();
		for (int i = 0; i < vehicles.Length; i++) {
			vehicles[i].IsPaused = false;
		}

		var mmdas = FindObjectsOfType<MMDABehaviour>();
		for (int i = 0; i < mmdas.Length; i++) {
			mmdas[i].Unpause();
		}
		
		VfxManager.GetInstance().UnpauseAgilaVfx();
		ItemCollisonHandler.Unpause();
	}

	/// <summary>
	/// Called from GameStart's StartState and applies the head start bought with SetPrestartDash.
	/// </summary>
	public void CheckPrestartDash() {
		if(prestartDash) {
			SoundManager.GetInstance().PlayPregameDistanceBoost();
			laneRunnerController.HeadStart();
		}
	}
}
