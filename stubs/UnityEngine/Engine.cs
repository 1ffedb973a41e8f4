// Stand-in for the Unity engine's runtime: the frame loop, messages, coroutines, Instantiate, scenes and Resources.
// The host (host/) drives it: it registers scenes and prefabs, loads the first scene and calls Tick each frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static bool buildingAssets;
		static int buildDepth;
		static List<GameObject> sceneObjects = new List<GameObject>();
		static List<GameObject> pendingAwake = new List<GameObject>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
		static Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
		static Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static List<KeyValuePair<string, bool>> pendingLoads = new List<KeyValuePair<string, bool>>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		public static int frameCount { get; private set; }
		public static bool quitRequested { get; internal set; }

		// Forgets every object, scene, resource and setting: a fresh engine, as at a new start.
		public static void Reset()
		{
			sceneObjects.Clear(); pendingAwake.Clear(); coroutines.Clear(); pendingDestroys.Clear();
			sceneBuilders.Clear(); resources.Clear(); pendingLoads.Clear();
			frameCount = 0; quitRequested = false; buildDepth = 0; buildingAssets = false;
			Time.Reset(); Input.ClearFrame(); Physics.gravity = new Vector3(0, -9.81f, 0);
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			AudioListener.volume = 1f;
		}

		// Objects made inside build are assets (prefabs, materials): never in the scene, never awoken.
		public static T Asset<T>(Func<T> build)
		{
			bool was = buildingAssets;
			buildingAssets = true;
			try { return build(); } finally { buildingAssets = was; }
		}

		public static void RegisterResource(string path, Object asset) { resources[path] = asset; }
		public static void RegisterScene(string name, Action build) { sceneBuilders[name] = build; }

		// Objects made inside build are awoken together once it ends, as a loaded scene's are.
		public static void Build(Action build)
		{
			buildDepth++;
			try { build(); }
			finally { buildDepth--; if (buildDepth == 0) AwakePending(); }
		}

		internal static void Register(GameObject go)
		{
			if (go.isAsset) return;
			sceneObjects.Add(go);
			if (buildDepth > 0) pendingAwake.Add(go);
		}

		internal static IEnumerable<GameObject> SceneObjects() { return sceneObjects.Where(go => !go.destroyed).ToList(); }

		internal static IEnumerable<Object> FindObjects(Type type)
		{
			if (type == typeof(GameObject)) return SceneObjects().Where(go => go.activeInHierarchy).Cast<Object>();
			return SceneObjects().Where(go => go.activeInHierarchy).SelectMany(go => go.components)
				.Where(c => type.IsInstanceOfType(c) && !c.destroyed).Cast<Object>();
		}

		static void AwakePending()
		{
			while (pendingAwake.Count > 0)
			{
				var batch = pendingAwake;
				pendingAwake = new List<GameObject>();
				foreach (var go in batch)
					if (!go.destroyed && go.activeInHierarchy) Activate(go, false);
			}
		}

		// Awake (once) and OnEnable for the behaviours of one object.
		static void Activate(GameObject go, bool recurse)
		{
			foreach (var b in go.components.OfType<MonoBehaviour>().ToArray())
			{
				if (b.destroyed || !go.activeInHierarchy) continue;
				if (!b.awoken) { b.awoken = true; Invoke(b, "Awake", null); }
				if (b.enabled && go.activeInHierarchy && !b.destroyed) Invoke(b, "OnEnable", null);
			}
			if (recurse)
				foreach (Transform child in go.transform)
					if (child.gameObject.activeSelf) Activate(child.gameObject, true);
		}

		static void Deactivate(GameObject go)
		{
			foreach (var b in go.components.OfType<MonoBehaviour>().ToArray())
			{
				foreach (var c in b.coroutines) c.done = true;
				if (b.awoken && b.enabled) Invoke(b, "OnDisable", null);
			}
			foreach (Transform child in go.transform)
				if (child.gameObject.activeSelf) Deactivate(child.gameObject);
		}

		internal static void ActivationChanged(GameObject go, bool nowActive)
		{
			if (go.isAsset || go.destroyed || buildDepth > 0) return;
			if (nowActive) Activate(go, true); else Deactivate(go);
		}

		internal static void EnabledChanged(Behaviour b, bool value)
		{
			var mb = b as MonoBehaviour;
			if (mb == null || !mb.awoken || b.gameObject.isAsset) return;
			Invoke(mb, value ? "OnEnable" : "OnDisable", null);
		}

		internal static void Added(Component c)
		{
			var go = c.gameObject;
			var mb = c as MonoBehaviour;
			if (mb == null || go.isAsset || buildDepth > 0 || !go.activeInHierarchy) return;
			mb.awoken = true;
			Invoke(mb, "Awake", null);
			if (mb.enabled && !mb.destroyed) Invoke(mb, "OnEnable", null);
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (var t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1)
					.OrderBy(m => m.GetParameters().Length).FirstOrDefault();
			methods[key] = found;
			return found;
		}

		// Calls a message method by name, with its one argument when it takes one; says whether there was one.
		public static bool Invoke(Component target, string name, object value)
		{
			var method = FindMethod(target.GetType(), name);
			if (method == null) return false;
			var parameters = method.GetParameters();
			object result;
			try
			{
				var type = parameters.Length == 0 ? null : parameters[0].ParameterType;
				if (value is string && type != null && type != typeof(string) && type.IsPrimitive) value = Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
				result = method.Invoke(target, type == null ? null : new[] { value ?? DefaultOf(type) });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " in " + target.GetType().Name + "." + name
					+ "\n" + e.InnerException.StackTrace);
				return true;
			}
			var routine = result as IEnumerator;
			if (routine != null && target is MonoBehaviour) StartCoroutine((MonoBehaviour)target, routine, null);
			return true;
		}

		static object DefaultOf(Type t) { return t.IsValueType ? Activator.CreateInstance(t) : null; }

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			var c = new Coroutine { owner = owner, methodName = methodName };
			c.stack.Push(routine);
			owner.coroutines.Add(c);
			coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			c.lastFrame = frameCount;
			c.waitingOn = null;
			while (!c.done && c.stack.Count > 0)
			{
				var top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e)
				{
					Debug.LogError(e.GetType().Name + ": " + e.Message + " in coroutine of " + c.owner.GetType().Name + "\n" + e.StackTrace);
					c.done = true;
					break;
				}
				if (!more) { c.stack.Pop(); continue; }
				var current = top.Current;
				var nested = current as IEnumerator;
				if (nested != null) { c.stack.Push(nested); continue; }
				var wait = current as WaitForSeconds;
				c.resumeAt = wait != null ? Time.time + wait.seconds : 0f;
				c.waitingOn = current;
				return;
			}
			c.done = true;
		}

		static bool Ready(Coroutine c)
		{
			if (c.lastFrame == frameCount || c.resumeAt > Time.time) return false;
			var www = c.waitingOn as WWW;
			// Unity's WWW downloads in the background. Here a coroutine waiting on one blocks the
			// whole frame until the request finishes or fails, which is at most the client's
			// timeout.
			if (www != null) www.WaitUntilDone();
			var other = c.waitingOn as Coroutine;
			return other == null || other.done;
		}

		static bool Live(MonoBehaviour b) { return !b.destroyed && !b.gameObject.destroyed && b.gameObject.activeInHierarchy; }

		public static void Tick(float frameTime)
		{
			frameCount++;
			Time.Advance(frameTime);
			var behaviours = SceneObjects().SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();
			foreach (var b in behaviours)
				if (Live(b) && b.enabled && b.awoken && !b.started) { b.started = true; Invoke(b, "Start", null); }
			foreach (var b in behaviours)
				if (Live(b) && b.enabled && b.started) Invoke(b, "Update", null);
			foreach (var c in coroutines.ToList())
				if (!c.done && Live(c.owner) && Ready(c)) Step(c);
			coroutines.RemoveAll(c => c.done || c.owner.destroyed);
			// Unity runs FixedUpdate zero or more times per frame on its fixed timestep, before
			// Update. Here it runs once per frame, after Update and the coroutines, and not at all
			// while timeScale is 0 or less.
			if (Time.timeScale > 0)
				foreach (var b in behaviours)
					if (Live(b) && b.enabled && b.started) Invoke(b, "FixedUpdate", null);
			foreach (var a in SceneObjects().SelectMany(go => go.components.OfType<Animator>()).ToList()) a.Advance(Time.deltaTime);
			var due = pendingDestroys.Where(d => d.Value <= Time.time).ToList();
			pendingDestroys.RemoveAll(d => d.Value <= Time.time);
			foreach (var d in due) DestroyNow(d.Key);
			sceneObjects.RemoveAll(go => go.destroyed);
			var loads = pendingLoads.ToList();
			pendingLoads.Clear();
			foreach (var load in loads) LoadNow(load.Key, load.Value);
		}

		// Sends a message to every behaviour of every active object (OnApplicationPause and the like).
		public static void Broadcast(string name, object value)
		{
			foreach (var b in SceneObjects().Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList())
				if (Live(b)) Invoke(b, name, value);
		}

		internal static void ScheduleDestroy(Object obj, float delay) { pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay)); }

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			var go = obj as GameObject;
			var component = obj as Component;
			if (go != null)
			{
				if (!go.isAsset && go.activeInHierarchy) Deactivate(go);
				DestroyTree(go);
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			}
			else if (component != null)
			{
				var mb = component as MonoBehaviour;
				if (mb != null && !mb.gameObject.isAsset)
				{
					foreach (var c in mb.coroutines) c.done = true;
					if (mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy) Invoke(mb, "OnDisable", null);
					if (mb.awoken) Invoke(mb, "OnDestroy", null);
				}
				component.destroyed = true;
				component.gameObject.components.Remove(component);
			}
			else obj.destroyed = true;
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Transform child in go.transform) DestroyTree(child.gameObject);
			foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray())
				if (mb.awoken && !go.isAsset) Invoke(mb, "OnDestroy", null);
			foreach (var c in go.components) c.destroyed = true;
			go.destroyed = true;
		}

		internal static void RequestLoad(string name, bool additive) { pendingLoads.Add(new KeyValuePair<string, bool>(name, additive)); }

		// Builds a registered scene; a plain load first destroys every root object not kept by DontDestroyOnLoad.
		public static void LoadNow(string name, bool additive)
		{
			Action build;
			if (!sceneBuilders.TryGetValue(name, out build)) { Debug.LogError("Level '" + name + "' couldn't be loaded"); return; }
			if (!additive)
				foreach (var go in SceneObjects().Where(g => g.transform.parent == null && !g.keepOnLoad).ToList()) DestroyNow(go);
			Build(build);
		}

		internal static Object Load(string path)
		{
			Object found;
			return resources.TryGetValue(path, out found) ? found : null;
		}

		internal static Object[] LoadAll(string folder)
		{
			string prefix = folder.TrimEnd('/') + "/";
			return resources.Where(r => r.Key.StartsWith(prefix)).OrderBy(r => r.Key, StringComparer.Ordinal).Select(r => r.Value).ToArray();
		}

		// Instantiate: copies an object's hierarchy with its serialized fields, then wakes the copy.
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			var material = original as Material;
			if (material != null) return new Material(material);
			var component = original as Component;
			var source = component != null ? component.gameObject : (GameObject)original;
			var map = new Dictionary<object, object>();
			GameObject copy = null;
			Build(() =>
			{
				bool was = buildingAssets;
				buildingAssets = false;
				try
				{
					copy = CopyHierarchy(source, null, map);
					foreach (var pair in map.ToList())
						if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
				}
				finally { buildingAssets = was; }
				copy.name = source.name + "(Clone)";
				if (position.HasValue) copy.transform.position = position.Value;
				if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			});
			return component != null ? (Object)map[component] : copy;
		}

		static GameObject CopyHierarchy(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			var go = new GameObject(source.name) { tag = source.tag, layer = source.layer };
			if (!source.activeSelf) go.SetActive(false);
			map[source] = go;
			map[source.transform] = go.transform;
			if (parent != null) go.transform.SetParent(parent, false);
			foreach (var c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType());
				go.Attach(copy);
				var b = c as Behaviour;
				if (b != null && !b.enabled) ((Behaviour)copy).enabled = false;
				map[c] = copy;
			}
			foreach (Transform child in source.transform) CopyHierarchy(child.gameObject, go.transform, map);
			return go;
		}

		static bool IsStubType(Type t) { return t.Namespace == "UnityEngine"; }

		static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					if (f.IsPublic || f.IsDefined(typeof(SerializeField), false) || IsStubType(t) && !f.Name.Contains("<")) yield return f;
				}
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			foreach (var f in SerializedFields(from.GetType())) f.SetValue(to, CopyValue(f.GetValue(from), f.FieldType, map));
		}

		static object CopyValue(object value, Type declared, Dictionary<object, object> map)
		{
			if (value == null) return null;
			object mapped;
			var obj = value as Object;
			if (obj != null)
			{
				if (map.TryGetValue(obj, out mapped)) return mapped;
				var material = obj as Material;
				// Every Material that a copied field refers to is duplicated for the copy. In
				// Unity, a Material field of a cloned script keeps pointing at the same material
				// asset.
				return material != null ? new Material(material) : obj;
			}
			var type = value.GetType();
			if (type.IsPrimitive || type.IsEnum || value is string || type.IsValueType) return value;
			var array = value as Array;
			if (array != null)
			{
				var copy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), type.GetElementType(), map), i);
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(type);
				foreach (var item in (IList)value) list.Add(CopyValue(item, type.GetGenericArguments()[0], map));
				return list;
			}
			if (type.IsDefined(typeof(SerializableAttribute), false) && !(value is Delegate))
			{
				var copy = Activator.CreateInstance(type, true);
				CopyFields(value, copy, map);
				return copy;
			}
			// A public or [SerializeField] field of a type that is none of the kinds above, such
			// as a Dictionary, is set to null on the copy. In Unity, such a field keeps the value
			// its field initializer gave the new object.
			return null;
		}
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitingOn;
		internal float resumeAt;
		internal int lastFrame;
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
