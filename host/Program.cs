// The start: plays the engine's part for the game. It builds the scenes, runs frames and reads one command a line
// from standard input. Progress is saved to the file GAME_PREFS names (playerprefs.json in the current folder).
using System;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		var host = new Host(Environment.GetEnvironmentVariable("GAME_PREFS") ?? "playerprefs.json");
		host.Frames(1);
		string line;
		while (!host.Quit && (line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line.Trim());
			host.Run(line);
		}
		PlayerPrefs.Save();
	}
}
