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

	public Play(SystemLanguage language = SystemLanguage.English, string leaderboardUrl = "http://127.0.0.1:9/", string scene = "MainMenu")
	{
		Console.SetOut(Output);
		Debug.output = Output.WriteLine;
		// A scene that never finishes waking fails here rather than hanging.
		Assert.True(System.Threading.Tasks.Task.Run(() => Host.Start(Saves, language, leaderboardUrl, scene)).Wait(10000));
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

	// Puts a map resource on the level the way a saved level brings it back.
	public void Place(string resource, int x, int y)
	{
		var placed = new MapState.Resource { Name = resource, PositionX = x, PositionY = y };
		Game.map.RestoreState(new MapState { Objects = new System.Collections.Generic.List<MapState.Resource> { placed } });
		Engine.Frame();
	}

	public string Save(string file) { return File.ReadAllText(Path.Combine(Saves, file)); }

	public (int, int) Cell { get { return ((int)Math.Round(Hero.transform.position.x), (int)Math.Round(-Hero.transform.position.y)); } }

	public GameController Game { get { return UnityEngine.Object.FindObjectOfType<GameController>(); } }
	public Player Hero { get { return Game.player; } }

	public void Dispose()
	{
		Directory.Delete(Saves, true);
		Assert.Empty(Engine.exceptions);
	}
}
