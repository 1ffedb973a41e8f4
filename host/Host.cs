// The host: plays the engine's part. It starts the game and carries out one typed command at a time.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class Host
{
	public const float FrameTime = 1f / 60f;
	static LeaderboardServer server;

	// A fresh engine, the saved progress of the file (null: none), the scenes registered and the first one loaded.
	public Host(string prefsFile)
	{
		Engine.Reset();
		PlayerPrefs.Open(prefsFile);
		if (server == null)
		{
			server = new LeaderboardServer();
			server.Start();
			Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + server.Port);
		}
		Scenes.Register();
		Engine.LoadNow(Scenes.First, false);
	}

	public bool Quit { get { return Engine.quitRequested; } }

	public void Frames(int count)
	{
		for (int i = 0; i < count && !Engine.quitRequested; i++)
		{
			Engine.Tick(FrameTime);
			Input.ClearFrame();
		}
	}

	static readonly Dictionary<string, Vector2> Directions = new Dictionary<string, Vector2> {
		{ "left", new Vector2(-1, 0) }, { "right", new Vector2(1, 0) }, { "up", new Vector2(0, 1) }, { "down", new Vector2(0, -1) } };

	// Carries out one command line; says why when it cannot.
	public void Run(string line)
	{
		var words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#")) return;
		try
		{
			switch (words[0])
			{
				case "frames": Frames(int.Parse(words[1])); break;
				case "key": Input.keysDown.Add((KeyCode)Enum.Parse(typeof(KeyCode), words[1])); Frames(1); break;
				case "swipe": Swipe(Directions[words[1]]); break;
				case "tap": Find(words[1]).SendMessage(words[2], words.Length > 3 ? string.Join(" ", words.Skip(3)) : null); Frames(1); break;
				case "slide": Find(words[1]).GetComponent<UISlider>().Set(float.Parse(words[2], CultureInfo.InvariantCulture)); Frames(1); break;
				case "toggle": Find(words[1]).GetComponent<UIToggle>().Set(words[2] == "on"); Frames(1); break;
				case "hit": Hit(words[1]); Frames(1); break;
				case "pickup": Pickup(words[1]); Frames(1); break;
				case "suspend": Engine.Broadcast("OnApplicationPause", true); Engine.Broadcast("OnApplicationFocus", false); Frames(1); break;
				case "resume": Engine.Broadcast("OnApplicationPause", false); Engine.Broadcast("OnApplicationFocus", true); Frames(1); break;
				case "net": Application.internetReachability = words[1] == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; break;
				case "show": Console.WriteLine(Show()); break;
				case "quit": Application.Quit(); break;
				default: Console.WriteLine("unknown command: " + words[0]); break;
			}
		}
		catch (Exception e)
		{
			Console.WriteLine("cannot: " + line.Trim() + " (" + (e is NullReferenceException ? "no such control there" : e.Message) + ")");
		}
	}

	static GameObject Find(string name)
	{
		var go = GameObject.Find(name);
		if (go == null) throw new HostException("no active object named " + name);
		return go;
	}

	// One touch moved across the screen over a few frames; NGUI sends the press to its fall-through object.
	void Swipe(Vector2 direction)
	{
		var start = new Vector2(Screen.width / 2f, Screen.height / 2f);
		var step = new Vector2(direction.x * Screen.height * 0.15f, direction.y * Screen.height * 0.15f);
		UICamera.Press();
		Input.touches.Add(new Touch { phase = TouchPhase.Began, position = start });
		Frames(1);
		for (int i = 1; i <= 2; i++)
		{
			Input.touches.Add(new Touch { phase = TouchPhase.Moved, position = start + new Vector2(step.x * i, step.y * i), deltaPosition = step });
			Frames(1);
			UICamera.Move(step);
		}
		Input.touches.Add(new Touch { phase = TouchPhase.Ended, position = start + new Vector2(step.x * 2, step.y * 2) });
		Frames(1);
		UICamera.Release();
	}

	static GameObject Runner()
	{
		var gameplay = GameplayManager.Instance;
		if (gameplay == null || gameplay.PlayerTransform == null) throw new HostException("no run in progress");
		return gameplay.PlayerTransform.gameObject;
	}

	// The nearest active collider of that tag, as the physics engine would report the contact.
	void Hit(string tag)
	{
		var runner = Runner();
		var mine = runner.GetComponent<Collider>();
		var other = UnityEngine.Object.FindObjectsOfType<Collider>().Where(c => c.tag == tag && c.enabled && c.gameObject != runner)
			.OrderBy(c => Vector3.Distance(c.transform.position, runner.transform.position)).FirstOrDefault();
		if (other == null) throw new HostException("no active collider tagged " + tag);
		var point = other.transform.position;
		runner.SendMessage("OnCollisionEnter", new Collision { collider = other, contacts = new[] { new ContactPoint { point = point, thisCollider = mine, otherCollider = other } } });
		foreach (var b in other.GetComponents<MonoBehaviour>())
			Engine.Invoke(b, "OnCollisionEnter", new Collision { collider = mine, contacts = new[] { new ContactPoint { point = point, thisCollider = other, otherCollider = mine } } });
	}

	// The runner's collider enters the nearest active item of that tag ahead of it.
	void Pickup(string tag)
	{
		var runner = Runner();
		float z = runner.transform.position.z;
		var item = UnityEngine.Object.FindObjectsOfType<ItemCollisonHandler>().Where(i => i.tag == tag && i.transform.position.z >= z - 1f)
			.OrderBy(i => i.transform.position.z).FirstOrDefault();
		if (item == null) throw new HostException("no " + tag + " ahead of the runner");
		foreach (var b in item.GetComponents<MonoBehaviour>()) Engine.Invoke(b, "OnTriggerEnter", runner.GetComponent<Collider>());
	}

	// The active screens, top first, with their active labels, sliders and disabled buttons; in a run the distance, coins
	// and multiplier, the runner's lane, speed and running modifiers and the ability button; the character and costume on
	// show, the music playing, the target frame rate, and every UI value that is set, by key. During the splash, the splash
	// object on show.
	public static string Show()
	{
		var manager = UIScreenManager.Instance;
		if (manager == null) return "screens: (none)" + Splash();
		var screens = ((IEnumerable<UIScreenManager.UIScreen>)Build.GetField(manager, "activeScreens")).ToList();
		var lines = new List<string> { "screens: " + string.Join(", ", screens.Select(s => s.GetScreenName())) };
		foreach (var screen in screens) lines.AddRange(Widgets(screen));
		var values = (Dictionary<string, string>)Build.GetField(UIDataManager.Instance, "uiDataDataList");
		var run = UnityEngine.Object.FindObjectOfType(typeof(RunnerDistanceCoinsCustom));
		var multiplier = UnityEngine.Object.FindObjectOfType(typeof(RunnerMultiplierCustom));
		if (run != null && multiplier != null)
			lines.Add("  run: " + Label(run, "distance") + ", coins " + Label(run, "coins") + ", multiplier " + Label(multiplier, "multiplierLabel"));
		var player = GameplayManager.Instance != null ? GameplayManager.Instance.PlayerTransform : null;
		if (run != null && player != null)
		{
			var running = player.GetComponent<PropertyModifierScript>().GetActiveModifiers() ?? new string[0];
			lines.Add("  runner: lane " + new[] { "left", "middle", "right" }[player.GetComponent<MoveModifier>().CurrentPositionIndex]
				+ ", speed " + Number(player.parent.GetComponent<LineRunner>().GetSpeed()) + ", running "
				+ (running.Length > 0 ? string.Join(", ", running.Select(m => m.Replace("Modifier", ""))) : "nothing"));
		}
		var ability = UnityEngine.Object.FindObjectOfType(typeof(RunnerAbilityUseButtonCustom));
		if (ability != null)
		{
			var icon = (UISprite)Build.GetField(ability, "cooldownSprite");
			lines.Add("  ability: " + icon.spriteName + " (" + Build.GetField(ability, "abilityType") + "), " + (icon.fillAmount >= 1 ? "ready" : "charging " + (int)(icon.fillAmount * 100) + "%"));
		}
		var menu = (Component)UnityEngine.Object.FindObjectOfType(typeof(MainMenuScreen));
		var characters = (menu != null ? menu.GetComponentsInChildren<CharacterSkinManager>() : new CharacterSkinManager[0])
			.Concat(player != null ? player.GetComponentsInChildren<CharacterSkinManager>() : new CharacterSkinManager[0]);
		lines.AddRange(characters.Select(c => "  character: " + c.GetCharacterName() + ", " + c.GetSkinDescription(c.SkinIndex)));
		var sound = typeof(SoundManager).GetField("SINGLE_INSTANCE", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
		var music = sound != null ? (AudioSource)Build.GetField(sound, "musicAudioSource") : null;
		if (music != null && music.isPlaying) lines.Add("  music: " + music.clip.name);
		if (Application.targetFrameRate > 0) lines.Add("  frame rate: " + Application.targetFrameRate);
		lines.AddRange(values.Where(v => v.Value != "").OrderBy(v => v.Key, StringComparer.Ordinal).Select(v => "  " + v.Key + " = " + v.Value));
		return string.Join(Environment.NewLine, lines);
	}

	// What a screen shows: its active labels with their text, its sliders' values and its disabled buttons, by path.
	static IEnumerable<string> Widgets(Component screen)
	{
		foreach (var widget in screen.GetComponentsInChildren<MonoBehaviour>())
		{
			string path = "  " + PathOf(widget.transform, screen.transform) + ": ";
			var label = widget as UILabel;
			var button = widget as UIButtonColor;
			var imageButton = widget as UIImageButton;
			if (label != null && label.text != "") yield return path + label.text.Replace("\n", " ");
			else if (widget is UISlider) yield return path + Number(((UISlider)widget).value);
			else if (button != null && !button.isEnabled || imageButton != null && !imageButton.isEnabled) yield return path + "disabled";
		}
	}

	static string PathOf(Transform t, Transform root) { return t == root ? t.name : PathOf(t.parent, root) + "/" + t.name; }

	static string Number(float value) { return value.ToString("0.##", CultureInfo.InvariantCulture); }

	// The splash object on show, or the whiteout between them.
	static string Splash()
	{
		var splash = UnityEngine.Object.FindObjectOfType(typeof(SplashUIHelper));
		if (splash == null) return "";
		var shown = ((GameObject[])Build.GetField(splash, "splashObjects")).Where(g => g.activeSelf).Select(g => g.name).ToList();
		return Environment.NewLine + "  splash: " + (shown.Count > 0 ? string.Join(", ", shown) : "white");
	}

	static string Label(object widget, string field) { return ((UILabel)Build.GetField(widget, field)).text; }
}

public class HostException : Exception
{
	public HostException(string message) : base(message) { }
}
