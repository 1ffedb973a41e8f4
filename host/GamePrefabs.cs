// Placeholder prefabs registered under the Resources paths the code loads, and the gameplay prefab.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class GamePrefabs
{
	const float PieceLength = 10f;
	static readonly float[] Lanes = { -0.625f, 0f, 0.625f };

	public static GameObject Register()
	{
		Res("Audio/Sound Directory", go =>
		{
			var directory = Build.Add<SoundDirectory>(go);
			foreach (var f in typeof(SoundDirectory).GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(f => f.FieldType == typeof(AudioClip)))
				f.SetValue(directory, new AudioClip(f.Name));
		});
		Res("VFX/Coin Spark", go => Build.Add<ParticleSystem>(go));
		Res("VFX/Powerup Spark", go => Build.Add<ParticleSystem>(go));
		Characters();
		Pickables();
		Obstacles();
		Layouts();
		return Gameplay();
	}

	// A prefab registered under its Resources path, named as the path's last part.
	static GameObject Res(string path, Action<GameObject> fill)
	{
		var prefab = Build.Prefab(path.Substring(path.LastIndexOf('/') + 1), fill);
		Engine.RegisterResource(path, prefab);
		return prefab;
	}

	static GameObject ParticlePrefab(string name) { return Build.Prefab(name, go => Build.Add<ParticleSystem>(go)); }

	static ParticleSystem InactiveParticle(GameObject parent, string name)
	{
		return Build.Add<ParticleSystem>(Build.Obj(name, parent, null, false));
	}

	static BoxCollider Box(GameObject parent, string name, string tag, Vector3 position, Vector3 size, Vector3 center = default(Vector3), bool trigger = false, bool active = true)
	{
		var go = Build.Obj(name, parent, tag, active);
		go.transform.localPosition = position;
		return Build.Add<BoxCollider>(go, new { size, center, isTrigger = trigger });
	}

	// Characters: Miguel, Cosmo (own ability CosmicCharge) and Maria, three costumes each (Skins/<name>/<costume> materials).
	static void Characters()
	{
		var leftBoot = Build.Prefab("LeftBoot", go => { });
		var rightBoot = Build.Prefab("RightBoot", go => { });
		var gravityParticle = ParticlePrefab("GravityParticle");
		var boosterParticle = ParticlePrefab("BoosterParticle");
		string[] prefixes = { "Male", "Robot", "Female" };
		string[] names = { "Miguel", "Cosmo", "Maria" };
		string[] dataNames = { "", "Cosmo", "Maria" };
		string[] abilities = { "", "CosmicCharge", "" };
		int[] prices = { 0, 60, 90 };
		for (int i = 0; i < names.Length; i++)
		{
			int index = i;
			string name = names[i];
			Res("Characters/" + name, go =>
			{
				var skins = new[] { "Default", "Jersey", "Barong" }.Select(c => name + "/" + c).ToArray();
				foreach (var skin in skins) Engine.RegisterResource("Skins/" + skin, new Material(skin));
				var renderer = Build.Add<Renderer>(Build.Obj("Body", go));
				Build.Obj("LeftFoot", go);
				Build.Obj("RightFoot", go);
				string slide = prefixes[index] + "Slide.";
				Build.Add<Animator>(go, new
				{
					intNames = new List<string> { "CharacterType" },
					intValues = new List<int> { index + 1 },
					states = new List<AnimatorStateEntry> {
						new AnimatorStateEntry { trigger = "Slide", param = "SlideType", value = 1, stateName = slide + "SlideAnimation", length = 0.767f },
						new AnimatorStateEntry { trigger = "Slide", param = "SlideType", value = 2, stateName = slide + "RollAnimation", length = 0.8f } }
				});
				Build.Add<CharacterSkinManager>(go, new
				{
					characterDataName = dataNames[index], skinResourceLocations = skins, characterName = name,
					characterDescription = name + " runs the streets.", specialAbility = abilities[index],
					costumeDescriptions = new[] { "Everyday clothes", "Team jersey", "Barong" }, costumePrices = new[] { 0, 30, 45 },
					characterPrice = prices[index], selectionIndex = index, characterType = index + 1, characterRenderer = renderer
				});
				var boots = Build.Add<GravityBootsVFX>(go, new { leftBootPrefab = leftBoot, rightBootPrefab = rightBoot, gravityParticlePrefab = gravityParticle, leftAnkleLocation = "LeftFoot", rightAnkleLocation = "RightFoot" });
				var charge = Build.Add<CosmicChargeVFX>(go, new { boosterParticlePrefab = boosterParticle, leftToeLocation = "LeftFoot", rightToeLocation = "RightFoot" });
				Build.Add<CharacterVfxManager>(go, new { characterVfxScripts = new MonoBehaviour[] { boots, charge } });
			});
		}
	}

	// Items: the root tag is the item's name.
	static void Pickables()
	{
		foreach (var item in new[] { "Coin", "EnergyDrink", "Heart", "Piggy", "Sun", "GravityShoes" })
			Res("Pickable/" + item, go =>
			{
				go.tag = item;
				Build.Add<Animation>(go, new { clip = new AnimationClip("spin", 1f) });
				Build.Add<BoxCollider>(go, new { size = new Vector3(0.3f, 0.3f, 0.3f), isTrigger = true });
				Build.Add<ItemCollisonHandler>(go);
			});
	}

	// Obstacles: deadly child colliders tagged car, barrier or manhole, and the MMDA; a Safe roof's pivot sits below the runner's so a hit lands on it.
	static void Obstacles()
	{
		Action<GameObject> car = go =>
		{
			Box(go, "Body", "car", Vector3.zero, new Vector3(0.5f, 0.6f, 1.2f), new Vector3(0, 0.3f, 0));
			Box(go, "Roof", "Safe", new Vector3(0, -0.05f, 0), new Vector3(0.5f, 0.1f, 1.2f), new Vector3(0, 0.65f, 0));
		};
		Res("Obstacle/CoinLine", go => Build.Add<CoinLinePopulator>(Build.Obj("Coins", go), new { distancePerCoin = 0.5f, linePoint = new[] { new Vector3(0, 0, 4) } }));
		Res("Obstacle/PowerUp", go => Build.Add<ItemSpawner>(Build.Obj("Item", go)));
		Res("Obstacle/Car", car);
		Res("Obstacle/MovingCar", go =>
		{
			car(go);
			Build.Add<Rigidbody>(go, new { isKinematic = true });
			Build.Add<VehicleMoving>(go);
			var anim = Build.Add<Animation>(Build.Obj("Model", go), new { clip = new AnimationClip("drive", 1f), clips = new[] { new AnimationClip("swerve_left", 0.5f), new AnimationClip("swerve_right", 0.5f) } });
			Build.Add<CarSwerving>(go, new { carAnimation = anim, swervingLeftAnimation = "swerve_left", swervingRightAnimation = "swerve_right" });
		});
		Res("Obstacle/Barrier", go =>
		{
			Box(go, "Bar", "barrier", Vector3.zero, new Vector3(0.5f, 0.4f, 0.1f), new Vector3(0, 0.2f, 0));
			Build.Add<CoinObstaclePopulator>(go, new { jumpVelocity = 4f, gravity = -9.81f, distancePerCoin = 0.5f, forwardVector = Vector3.forward, forwardVelocity = 5f, coinContainer = Build.Obj("Coins", go).transform });
		});
		Res("Obstacle/Manhole", go => Box(go, "Hole", "manhole", Vector3.zero, new Vector3(0.5f, 0.05f, 0.5f)));
		// The MMDA enforcer: its own deadly collider, following the runner's lane; it steps aside by hitOffset once hit.
		Res("Obstacle/MMDA", go =>
		{
			go.tag = "mmda";
			Build.Add<BoxCollider>(go, new { size = new Vector3(0.4f, 1.6f, 0.4f), center = new Vector3(0, 0.8f, 0) });
			Build.Add<MMDABehaviour>(go, new { targetRigidbody = Build.Add<Rigidbody>(go, new { isKinematic = true }), animator = Build.Add<Animator>(go), hitOffset = new Vector3(0.02f, 0, 0) });
		});
	}

	// A straight track piece: one LineSegment along z, with its lengths worked out as the editor stores them.
	static LinePath Track(GameObject go)
	{
		var path = Build.Add<LinePath>(go, new
		{
			partsPerSegment = 2,
			lineSegments = new[] { new LineSegment { type = LineSegment.SegmentType.Straight, fromPoint = Vector3.zero, toPoint = new Vector3(0, 0, PieceLength), segmentIndex = 0 } }
		});
		path.UpdateLineDistances();
		return path;
	}

	static void ObstacleLayout(string name, int id, params (string obstacle, int lane, float z)[] spawns)
	{
		Res("ObstacleLayout/" + name, go =>
		{
			Build.Add<ObstacleSegment>(go, new { segmentID = id, endSegmentID = 1, startAlignmentOffset = Vector3.zero, endAlignmentOffset = new Vector3(0, 0, PieceLength), linePath = Track(go) });
			foreach (var s in spawns)
			{
				var spawner = Build.Obj("Spawner " + s.obstacle, go);
				spawner.transform.localPosition = new Vector3(Lanes[s.lane], 0, s.z);
				if (s.obstacle == "MovingCar") spawner.transform.localRotation = Quaternion.Euler(0, 180f, 0);
				Build.Add<ObstacleSpawner>(spawner, new { obstacleClass = s.obstacle, isMoving = true, isSwerving = true, hasCoins = true, hasPowerUps = true });
			}
		});
	}

	static void EnvironmentLayout(string name, int id, int weight)
	{
		Res("EnvironmentLayout/" + name, go =>
		{
			Build.Add<LevelSegment>(go, new { segmentID = id, endSegmentID = 1, probabilityWeight = weight, startAlignmentOffset = Vector3.zero, endAlignmentOffset = new Vector3(0, 0, PieceLength), linePath = Track(go) });
			var ground = Box(go, "Ground", "Ground", new Vector3(0, -0.05f, PieceLength / 2), new Vector3(3f, 0.1f, PieceLength)).gameObject;
			Build.Add<GroundTextureRandomizer>(ground, new { groundMaterials = new[] { new Material("Asphalt"), new Material("Cracked asphalt") }, targetRenderer = Build.Add<Renderer>(ground) });
		});
	}

	// Level pieces: StartingLane (id 0) and StartingLane_Level start every run; ids 1 (four or more), 2 and 3 follow by distance; moving cars come towards the runner.
	static void Layouts()
	{
		ObstacleLayout("StartingLane", 0, ("CoinLine", 1, 4f));
		ObstacleLayout("Street1", 1, ("CoinLine", 1, 1f), ("Car", 0, 5f), ("PowerUp", 2, 7f));
		ObstacleLayout("Street2", 1, ("Manhole", 2, 3f), ("Barrier", 1, 5f), ("PowerUp", 0, 6f), ("MMDA", 1, 9f));
		ObstacleLayout("Street3", 1, ("CoinLine", 0, 1f), ("MovingCar", 2, 4f), ("PowerUp", 1, 8f));
		ObstacleLayout("Street4", 1, ("CoinLine", 2, 1f), ("Manhole", 0, 4f), ("Car", 1, 6f), ("PowerUp", 2, 8f));
		ObstacleLayout("Avenue1", 2, ("CoinLine", 1, 1f), ("Car", 0, 3f), ("Car", 2, 3f), ("PowerUp", 1, 8f));
		ObstacleLayout("Highway1", 3, ("Barrier", 0, 2f), ("MovingCar", 1, 4f), ("Manhole", 2, 6f), ("PowerUp", 0, 8f));
		EnvironmentLayout("StartingLane_Level", 0, 0);
		EnvironmentLayout("Street_Level", 1, 3);
		EnvironmentLayout("Market_Level", 1, 1);
	}

	// The gameplay prefab: manager, state machine and its seven states, pools, item spawning and the MRT.
	static GameObject Gameplay()
	{
		var mrt = Build.Prefab("MRT", go => Build.Add<AudioSource>(go, new { clip = new AudioClip("mrt"), loop = true }));
		var runner = Runner();
		return Build.Prefab("Gameplay", go =>
		{
			var shared = Build.Add<SharedObjectInstance>(go);
			var pool = Build.Add<ObjectInstanceManager>(go);
			var states = new MonoBehaviour[] {
				Build.Add<GameplayStateMachine_Initialization>(go, new { sharedObjectInstance = shared }),
				Build.Add<GameplayStateMachine_Intro>(go, new { sharedObjectInstance = shared, countDownDuration = 4f }),
				Build.Add<GameplayStateMachine_GameStart>(go, new { sharedObjectInstance = shared }),
				Build.Add<GameplayStateMachine_Stopped>(go, new { sharedObjectInstance = shared }),
				Build.Add<GameplayStateMachine_Restart>(go, new { sharedObjectInstance = shared }),
				Build.Add<GameplayStateMachine_Pause>(go, new { sharedObjectInstance = shared }),
				Build.Add<GameplayStateMachine_Unpause>(go, new { sharedObjectInstance = shared, countdownDuration = 4f }) };
			var machine = Build.Add<GameplayStateMachine>(go, new { stateObjects = states.Select((s, i) => new AbstractStateMachine.State { stateID = i, stateObject = s }).ToArray() });
			Build.Add<ItemSpawnerManager>(go, new
			{
				itemList = new[] { Item("EnergyDrink", 3, true), Item("Piggy", 3, true), Item("Sun", 3, true), Item("GravityShoes", 3, true), Item("Heart", 3, false) },
				chancePerUpgrade = new[] { 0.8f, 0.9f, 0.95f, 1f }
			});
			var mrtSpawner = Build.Obj("MrtSpawner", go);
			mrtSpawner.transform.localPosition = new Vector3(3f, 0, 48f);
			Build.Add<MrtSpawner>(mrtSpawner, new { mrtPrefab = mrt, distanceTravel = 96f, minimumSpawnTime = 8f, maximumSpawnTime = 15f, speed = 25f });
			Build.Add<GameplayManager>(go, new { stateMachine = machine, objectInstanceManager = pool, runnerCharacterPrefab = runner, sharedObjectInstance = shared });
		});
	}

	static ItemSpawnerManager.ItemData Item(string name, int weight, bool isUpgradeAffected)
	{
		return new ItemSpawnerManager.ItemData { name = name, weight = weight, isUpgradeAffected = isUpgradeAffected };
	}

	// The runner: the path follower at the root, the "Character" child with the controller and every modifier, the camera with its effects.
	static GameObject Runner()
	{
		return Build.Prefab("Runner", go =>
		{
			var agent = Build.Add<LinePathAgent>(go);
			var lineRunner = Build.Add<LineRunner>(go, new { linePathAgent = agent, speed = 0f });
			var body = Build.Obj("Character", go, "Player");
			Build.Add<Rigidbody>(body);
			var capsule = Build.Add<CapsuleCollider>(body, new { height = 1f, radius = 0.2f, center = new Vector3(0, 0.5f, 0) });
			var container = Build.Add<CharacterContainerManager>(body, new { characterContainer = Build.Obj("Model", body) });
			var controller = Build.Add<LaneRunnerController>(body);
			var modifiers = Build.Add<PropertyModifierScript>(body);
			var upgrades = new[] { 0f, 1f, 2f, 3f };
			var move = Build.Add<MoveModifier>(body, new { propertyModifier = modifiers, laneRunnerController = controller, characterContainerManager = container, laneOffsets = Lanes, startIndex = 1, changeLaneDuration = 0.2f });
			var jump = Build.Add<JumpModifier>(body, new { characterContainerManager = container, jumpForceValue = 7f });
			var duck = Build.Add<DuckModifier>(body, new { propertyModifier = modifiers, characterContainerManager = container, capsuleCollider = capsule, slideAnimationLength = new[] { 0.767f, 0.8f } });
			var dash = Build.Add<DashModifier>(body, new
			{
				propertyModifier = modifiers, laneRunnerController = controller, lineRunner, barrier = Build.Obj("DashShield", body, null, false),
				runSpeed = 12f, headStartDurationValue = 4f, dashDurationValue = 4f, upgradeAppendDuration = upgrades
			});
			var blink = Build.Add<BlinkModifier>(body, new { characterContainerManager = container, propertyModifier = modifiers, blinkDuration = 1.5f, blinkLengthValue = 0.1f });
			var doubleScore = Build.Add<DoubleScoreModifier>(body, new { propertyModifier = modifiers, doubleScoreDuration = 5f, upgradeAppendDuration = upgrades });
			var magnetArea = Box(body, "MagnetArea", "MagnetArea", Vector3.zero, new Vector3(2f, 1f, 3f), new Vector3(0, 0.5f, 1f), true, false).gameObject;
			var magnet = Build.Add<MagnetModifier>(body, new { propertyModifier = modifiers, magnetArea, magnetDuration = 5f, upgradeAppendDuration = upgrades });
			var gravity = Build.Add<GravityShoesModifier>(body, new { propertyModifier = modifiers, characterContainerManager = container, gravityShoesDuration = 5f, upgradeAppendDuration = upgrades });
			var charge = Build.Add<ChargeModifier>(body, new { propertyModifier = modifiers, laneRunnerController = controller, characterContainerManager = container, lineRunner, chargeSpeed = 10f, chargeDuration = 3f });
			var slow = Build.Add<SlowTimeModifier>(body);
			var smog = Build.Add<SmogModifier>(body, new { propertyModifier = modifiers, smogDuration = 5f, smogColor = Color.grey, nearFogDistance = 7f });
			Build.Set(modifiers, new { propertyModifiers = new MonoBehaviour[] { move, jump, duck, dash, blink, doubleScore, magnet, gravity, charge, slow, smog } });
			Build.Set(controller, new
			{
				propertyModifier = modifiers, lineRunner, characterContainerManager = container, moveModifier = move, jumpModifier = jump, dashModifier = dash, movementSpeed = 5f,
				smokeParticleEmitter = InactiveParticle(body, "Smoke"), fallParticleEmitter = InactiveParticle(body, "Fall")
			});
			Build.Add<CharacterCollisionManager>(body);
			var sensor = Box(body, "SlowTimeSensor", null, Vector3.zero, new Vector3(1.5f, 1f, 2f), new Vector3(0, 0.5f, 1.5f), true).gameObject;
			Build.Add<SlowDownTimeColliderHandler>(sensor, new { laneRunnerController = controller });
			Build.Add<PlayerControls>(go, new { laneRunnerController = controller });

			var camera = Build.Obj("Camera", go);
			camera.transform.localPosition = new Vector3(0, 1.5f, -2.5f);
			Build.Add<Camera>(camera);
			Build.Add<AudioListener>(camera);
			Build.Add<RunnerCamera>(camera, new { target = body.transform, movementDuration = 1f, minMovementSpeed = 0.15f });
			var lines = Build.Obj("SpeedLines", camera);
			Build.Add<AgilaVfx>(lines, new { speedLines = new List<GameObject> { Build.Obj("Line1", lines), Build.Obj("Line2", lines), Build.Obj("Line3", lines) } });
			var coins = Build.Obj("DoubleCoins", camera);
			Build.Add<DoubleCoinsVfx>(coins, new { particleSystem = Build.Add<ParticleSystem>(coins) });
		});
	}
}
