// Stand-in for the game's leaderboard web server: a small HTTP server on a loopback port. WWW reaches it through
// the http_proxy variable, so it takes proxy-style request lines (GET http://host/path?query) and plain ones alike.
// postlb.php keeps each player's best score in memory and writes each score it takes to the log; querylb.php answers
// the board, best first (all of it, the asking user's entries or the listed ids, by query type), with the asking
// user's rank and score.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

public class LeaderboardServer
{
	readonly Dictionary<string, Dictionary<string, int>> boards = new Dictionary<string, Dictionary<string, int>>();
	TcpListener listener;

	public int Port { get; private set; }

	// Listens on 127.0.0.1 on the given port (0: any free one, then read Port).
	public void Start(int port = 0)
	{
		listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		Port = ((IPEndPoint)listener.LocalEndpoint).Port;
		var l = listener;
		Task.Run(() => Accept(l));
	}

	public void Stop()
	{
		if (listener != null) listener.Stop();
		listener = null;
	}

	async Task Accept(TcpListener l)
	{
		while (true)
		{
			TcpClient client;
			try { client = await l.AcceptTcpClientAsync(); }
			catch (Exception) { return; }
			_ = Task.Run(() => Serve(client));
		}
	}

	void Serve(TcpClient client)
	{
		using (client)
		using (var stream = client.GetStream())
		{
			try
			{
				var reader = new StreamReader(stream, Encoding.ASCII);
				string[] request = (reader.ReadLine() ?? "").Split(' ');
				while (!string.IsNullOrEmpty(reader.ReadLine())) { }
				int status = 404;
				string body = "{\"error\":\"not found\"}";
				if (request.Length == 3 && request[0] == "GET")
				{
					string target = request[1];
					if (target.StartsWith("http://") || target.StartsWith("https://")) target = new Uri(target).PathAndQuery;
					string[] parts = target.Split(new[] { '?' }, 2);
					var args = (parts.Length > 1 ? parts[1] : "").Split('&').Select(a => a.Split(new[] { '=' }, 2)).Where(a => a.Length == 2)
						.GroupBy(a => Uri.UnescapeDataString(a[0])).ToDictionary(g => g.Key, g => Uri.UnescapeDataString(g.First()[1].Replace('+', ' ')));
					string answer = Answer(parts[0], args);
					if (answer != null) { status = 200; body = answer; }
				}
				byte[] content = Encoding.UTF8.GetBytes(body);
				byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + (status == 200 ? " OK" : " Not Found")
					+ "\r\nContent-Type: application/json\r\nContent-Length: " + content.Length + "\r\nConnection: close\r\n\r\n");
				stream.Write(head, 0, head.Length);
				stream.Write(content, 0, content.Length);
			}
			catch (IOException) { }
		}
	}

	// The JSON answer for a script path, or null when the path or its parameters are unknown.
	string Answer(string path, Dictionary<string, string> args)
	{
		string id, user, facebookId, score, type, ids;
		int value;
		if (!args.TryGetValue("leaderboard_id", out id)) return null;
		lock (boards)
		{
			Dictionary<string, int> board;
			if (!boards.TryGetValue(id, out board)) boards[id] = board = new Dictionary<string, int>();
			if (path.EndsWith("/leaderboards/postlb.php"))
			{
				if (!args.TryGetValue("facebook_id", out facebookId) || facebookId == "" || !args.TryGetValue("score", out score) || !int.TryParse(score, out value)) return null;
				int best;
				if (!board.TryGetValue(facebookId, out best) || value > best) board[facebookId] = value;
				Console.WriteLine("Leaderboard " + id + " took score " + value + " from " + facebookId);
				return "{\"status\":\"ok\"}";
			}
			if (!path.EndsWith("/leaderboards/querylb.php") || !args.TryGetValue("querytype", out type)) return null;
			args.TryGetValue("user", out user);
			var ranked = board.OrderByDescending(e => e.Value).ThenBy(e => e.Key, StringComparer.Ordinal).ToList();
			int rank = ranked.FindIndex(e => e.Key == user) + 1;
			var entries = ranked.AsEnumerable();
			if (type == "selectentry_query")
			{
				var wanted = (args.TryGetValue("facebook_ids", out ids) ? ids : "").Trim('[', ']').Split(',').Select(s => s.Trim());
				entries = entries.Where(e => wanted.Contains(e.Key));
			}
			else if (type == "userentry_query") entries = entries.Where(e => e.Key == user);
			else if (type != "allentry_query") return null;
			return JsonSerializer.Serialize(new Dictionary<string, object>
			{
				{ "leaderboards", entries.Select(e => new Dictionary<string, object> { { "facebook_id", e.Key }, { "score", e.Value } }).ToList() },
				{ "userrank", rank },
				{ "userscore", rank > 0 ? ranked[rank - 1].Value : 0 }
			});
		}
	}
}
