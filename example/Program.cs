/*
 * The start: runs the game on the engine stand-in and reads a player's commands from standard
 * input. Settings: --saves FOLDER (where saves and preferences go), --language English|Polish,
 * --leaderboard URL (the table server; by default this machine), --scene AdsExample (the ads
 * plug-in's example scene instead of the main menu).
 */
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		string saves = Path.Combine(Environment.CurrentDirectory, "saves");
		var language = SystemLanguage.English;
		string leaderboard = "http://127.0.0.1:5080/";
		string scene = "MainMenu";
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--saves") saves = Path.GetFullPath(args[i + 1]);
			else if (args[i] == "--language") language = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), args[i + 1], true);
			else if (args[i] == "--leaderboard") leaderboard = args[i + 1];
			else if (args[i] == "--scene") scene = args[i + 1];
		}
		Host.Start(saves, language, leaderboard, scene);
		Console.WriteLine("Commands: " + Host.Commands);
		Console.Write(Host.Screen());
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			if (!Host.Run(line)) return;
		}
		// The end of input is the player closing the game.
		Host.Run("quit");
	}
}
