// Stand-in for the Facebook SDK's FB entry point (sign-in service): answers from the local test user in profile.json.
// Init answers at once, signed out; Login signs that user in; API answers the Graph paths the code asks from the profile.
// Feed and AppRequest answer success and write the text posted to the log, one line each.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Facebook;
using UnityEngine;

namespace Facebook
{
	public delegate void FacebookDelegate(FBResult result);
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);

	public enum HttpMethod { GET, POST, DELETE }
}

public class FBResult
{
	public string Error { get; private set; }
	public string Text { get; private set; }
	public Texture2D Texture { get; private set; }

	public FBResult(string text, string error = null, Texture2D texture = null)
	{
		Text = text;
		Error = error;
		Texture = texture;
	}
}

public static class FB
{
	// The test user, edited by hand in stubs/Facebook/profile.json.
	class Person
	{
		public string id, name;
	}

	class Profile
	{
		public string app_id, id, first_name, last_name;
		public List<Person> friends = new List<Person>();
		public List<Person> likes = new List<Person>();
	}

	static Profile profile;
	static bool loggedIn;
	static int nextId = 1;

	public static bool IsLoggedIn { get { return loggedIn; } }
	public static string UserId { get { return loggedIn ? User.id : ""; } }
	public static string AppId { get { return User.app_id; } }

	static Profile User { get { return profile ?? (profile = Load()); } }

	// Next to the build output (Facebook/profile.json), else in stubs/Facebook of the first folder up that has one.
	static Profile Load()
	{
		string path = Path.Combine(AppContext.BaseDirectory, "Facebook", "profile.json");
		for (var dir = new DirectoryInfo(AppContext.BaseDirectory); !File.Exists(path) && dir != null; dir = dir.Parent)
			path = Path.Combine(dir.FullName, "stubs", "Facebook", "profile.json");
		if (!File.Exists(path)) throw new FileNotFoundException("stubs/Facebook/profile.json not found");
		return JsonSerializer.Deserialize<Profile>(File.ReadAllText(path), new JsonSerializerOptions { IncludeFields = true });
	}

	/// <summary>
	/// Init ignores onHideUnity and authResponse, reloads profile.json and calls onInitComplete at
	/// once, always signed out, where the real SDK starts up asynchronously.
	/// </summary>
	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
	{
		profile = Load();
		loggedIn = false;
		if (onInitComplete != null) onInitComplete();
	}

	/// <summary>
	/// Login ignores scope and signs the profile's user in at once, with no dialog, unlike the real
	/// SDK, where the user may cancel.
	/// </summary>
	public static void Login(string scope = "", FacebookDelegate callback = null)
	{
		profile = Load();
		loggedIn = true;
		Answer(callback, new Dictionary<string, object> { { "is_logged_in", true }, { "user_id", User.id } });
	}

	public static void Logout()
	{
		loggedIn = false;
	}

	/// <summary>
	/// Nothing is posted: Feed only logs the link name, caption and link, then answers an id made
	/// of the profile's id, an underscore and a counter shared with AppRequest.
	/// </summary>
	public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription, string picture,
		string mediaSource, string actionName, string actionLink, string reference, Dictionary<string, string[]> properties, FacebookDelegate callback)
	{
		Debug.Log("Facebook feed post: " + (linkName + " " + linkCaption).Replace("\n", " ") + " " + link);
		Answer(callback, new Dictionary<string, object> { { "id", User.id + "_" + nextId++ } });
	}

	public static void AppRequest(string message, string[] to = null, List<object> filters = null, string[] excludeIds = null,
		int? maxRecipients = null, string data = "", string title = "", FacebookDelegate callback = null)
	{
		Debug.Log("Facebook app request: " + title + ": " + message.Replace("\n", " "));
		Answer(callback, new Dictionary<string, object> { { "request", (nextId++).ToString() } });
	}

	public static void API(string query, HttpMethod method, FacebookDelegate callback = null, Dictionary<string, string> formData = null)
	{
		if (callback == null) return;
		if (!loggedIn) { Fail(callback, "Not logged in"); return; }
		string[] parts = query.Split(new[] { '?' }, 2);
		string[] path = parts[0].Trim('/').Split('/');
		var args = (parts.Length > 1 ? parts[1] : "").Split('&').Select(a => a.Split(new[] { '=' }, 2)).Where(a => a.Length == 2)
			.GroupBy(a => a[0]).ToDictionary(g => g.Key, g => Uri.UnescapeDataString(g.First()[1]));
		string id = path[0] == "me" ? User.id : path[0];
		var person = id == User.id ? new Person { id = User.id, name = User.first_name + " " + User.last_name } : User.friends.FirstOrDefault(f => f.id == id);
		string fields;
		args.TryGetValue("fields", out fields);
		if (person == null) { Fail(callback, "Unknown object: " + query); return; }
		if (path.Length == 2 && path[1] == "picture")
		{
			string width, height;
			args.TryGetValue("width", out width);
			args.TryGetValue("height", out height);
			// Instead of the user's image, the picture is a blank texture, 50 by 50 unless width
			// or height is given.
			callback(new FBResult("", null, new Texture2D(width != null ? int.Parse(width) : 50, height != null ? int.Parse(height) : 50)));
			return;
		}
		if (path.Length != 1 || fields == null) { Fail(callback, "Unknown path: " + query); return; }
		var answer = new Dictionary<string, object> { { "id", person.id } };
		if (fields == "friends" && person.id == User.id)
			answer["friends"] = new Dictionary<string, object> { { "data", User.friends } };
		else if (fields == "likes.fields(name,id)" && person.id == User.id)
			answer["likes"] = new Dictionary<string, object> { { "data", User.likes } };
		else
			foreach (string field in fields.Split(','))
			{
				string[] names = person.name.Split(new[] { ' ' }, 2);
				if (field == "name") answer[field] = person.name;
				else if (field == "first_name") answer[field] = person.id == User.id ? User.first_name : names[0];
				else if (field == "last_name") answer[field] = person.id == User.id ? User.last_name : names.Length > 1 ? names[1] : "";
				else if (field != "id") { Fail(callback, "Unknown field: " + query); return; }
			}
		Answer(callback, answer);
	}

	static void Answer(FacebookDelegate callback, Dictionary<string, object> body)
	{
		if (callback != null) callback(new FBResult(JsonSerializer.Serialize(body, new JsonSerializerOptions { IncludeFields = true })));
	}

	static void Fail(FacebookDelegate callback, string message)
	{
		var body = new Dictionary<string, object> { { "error", new Dictionary<string, object> { { "message", message } } } };
		callback(new FBResult(JsonSerializer.Serialize(body), message));
	}
}
