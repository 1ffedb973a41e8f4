// The base of the tests: the game's static state put back as at load, a fixed random seed, no saved progress, and the host started
// as `dotnet run --project host` starts it, driven by the host's own commands.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public abstract class GameTest : IDisposable
{
	readonly List<string> files = new List<string>();
	static readonly List<KeyValuePair<FieldInfo, object>> initial = Snapshot();
	protected readonly StringWriter log = new StringWriter();
	protected Host host;

	protected GameTest()
	{
		Restore();
		UnityEngine.Random.InitState(1);
		Console.SetOut(log);
	}

	static List<KeyValuePair<FieldInfo, object>> Snapshot()
	{
		return typeof(GameData).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition)
			.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			.Where(f => !f.IsLiteral).Select(f => new KeyValuePair<FieldInfo, object>(f, Copy(f.GetValue(null)))).ToList();
	}

	static object Copy(object value)
	{
		if (value is Array) return ((Array)value).Clone();
		if (value is IList || value is IDictionary) return Activator.CreateInstance(value.GetType(), value);
		return value;
	}

	// Static fields as they were at load; singletons a fresh object; read-only lists emptied back to their contents.
	protected static void Restore()
	{
		foreach (var entry in initial)
		{
			var field = entry.Key;
			var value = entry.Value;
			if (field.IsInitOnly)
			{
				var list = field.GetValue(null) as IList;
				if (list is Array) Array.Copy((Array)value, (Array)list, ((Array)list).Length);
				else if (list != null) { list.Clear(); foreach (var item in (IList)value) list.Add(item); }
				continue;
			}
			if (value != null && !(value is string) && !(value is Delegate) && !value.GetType().IsValueType && !(value is Array) && !(value is IList) && !(value is IDictionary)
				&& value.GetType().GetConstructor(Type.EmptyTypes) != null && !(value is UnityEngine.Object))
				value = Activator.CreateInstance(value.GetType());
			field.SetValue(null, Copy(value));
		}
	}

	// A fresh start with no saved progress (or the given file), run until the main menu is up.
	protected Host Start(string prefsFile = null, int frames = 110)
	{
		host = new Host(prefsFile);
		host.Frames(frames);
		return host;
	}

	public void Dispose() { files.ForEach(File.Delete); }

	// A progress file as PlayerPrefs.Save writes it, from key and typed value pairs ("Item/Coins", "i:50").
	protected string Prefs(params string[] pairs)
	{
		var file = Path.GetTempFileName();
		files.Add(file);
		File.WriteAllText(file, "{" + string.Join(",", Enumerable.Range(0, pairs.Length / 2).Select(i => "\"" + pairs[2 * i] + "\":\"" + pairs[2 * i + 1] + "\"")) + "}");
		return file;
	}

	// The text of a label: "Screen/Child/Label".
	protected static string Text(string path)
	{
		var names = path.Split(new[] { '/' }, 2);
		return GameObject.Find(names[0]).transform.Find(names[1]).GetComponent<UILabel>().text;
	}

	// Host commands, one a line.
	protected void Run(string commands)
	{
		foreach (var line in commands.Split('\n')) host.Run(line);
	}

	protected string Value(string key)
	{
		var values = (Dictionary<string, string>)Build.GetField(UIDataManager.Instance, "uiDataDataList");
		string value;
		return values.TryGetValue(key, out value) ? value : null;
	}

	// The first line of `show`: the active screens, top first.
	protected string Screens { get { return Host.Show().Split('\n')[0].Trim(); } }
	protected string TopScreen { get { return Screens.Replace("screens: ", "").Split(',')[0].Trim(); } }
	protected string Log { get { return log.ToString(); } }
	protected void NoErrors() { Assert.Empty(UnityEngine.Debug.errors); }
}
