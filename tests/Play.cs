/*
 * Starts the game through the example, as a player would, in a fresh save folder, and runs typed
 * commands. Tests run one at a time: the engine stand-in is one whole.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Play : IDisposable
{
	public readonly string Saves = Path.Combine(Path.GetTempPath(), "tower-tests-" + Guid.NewGuid());
	public readonly StringWriter Output = new StringWriter();

	public Play(SystemLanguage language = SystemLanguage.English, string leaderboardUrl = "http://127.0.0.1:9/")
	{
		Console.SetOut(Output);
		Debug.output = Output.WriteLine;
		Host.Start(Saves, language, leaderboardUrl);
	}

	public string Run(params string[] commands)
	{
		var before = Output.ToString().Length;
		foreach (var command in commands) Host.Run(command);
		return Output.ToString().Substring(before);
	}

	public string NewStory(string nick = "Arthur")
	{
		return Run("click NewStory", "type Nick " + nick, "click Start", "wait 1.5", "click OK");
	}

	public GameController Game { get { return UnityEngine.Object.FindObjectOfType<GameController>(); } }
	public Player Hero { get { return Game.player; } }

	public void Dispose()
	{
		Directory.Delete(Saves, true);
		Assert.Empty(Engine.exceptions);
	}
}
