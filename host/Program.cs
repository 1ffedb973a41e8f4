// The start: plays the engine's part for the game. It builds the scenes, runs frames and reads one command a line.
using System;

public static class Program
{
	public static void Main(string[] args)
	{
	}
}
