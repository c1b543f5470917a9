/*
 * Plays level 0 end to end through Play: starting a story, the printed map and HUD, walking, keys,
 * doors, items, battles, stairs and the save files, with StoryTests covering tutorials and
 * cutscenes. Positions are cells read from the hero's transform with y negated, so a cell (x, y)
 * sits at world position (x, −y). Each test starts a fresh Play, and the routes below are traced
 * from the start cell (3,9).
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Level 0: the hero enters at (3,9); a green key lies at (4,9), the green door stands at (5,4),
// the slime at (5,2), the stairs up at (5,0); items at (4,3), (0,5) and (8,9).
public class PlayTests
{
	[Fact]
	public void NewStoryStartsLevelZeroWithTheIntroAndTheMovementTutorial()
	{
		using (var play = new Play())
		{
			// No nick is typed, so the story takes the default name Knight 1.
			var screen = play.Run("click NewStory", "click Start", "wait 1.5");

			Assert.Contains("Playing movie: Intro.mp4", screen);
			Assert.Contains("[MovementTutorialWindow]", screen);
			Assert.Equal(0, GameController.levelToLoad);
			Assert.Equal((3, 9), play.Cell);
			Assert.Equal("Knight 1", GameController.userNick);
			Assert.Contains("<Name>Knight 1</Name>", play.Save("LoadStatesInformations.dat"));
		}
	}

	[Fact]
	public void LevelIsBuiltWithHudCameraAndMusic()
	{
		using (var play = new Play())
		{
			var screen = play.NewStory();

			Assert.Contains("== Level 0 | Health 1000 Attack 10 Defense 10 Gold 0", screen);
			// Map rows are indented by three spaces: on row 9, @ sits at x 3 and k at x 4, and on
			// row 0, ^ marks the stairs at x 5.
			Assert.Contains("   #####^####", screen);
			Assert.Contains("   ...@k...i.", screen);
			Assert.Contains("Music: Gameplay Music", screen);
			Assert.True(Object.FindObjectOfType<Camera>().transform.position.y < -1f);
		}
	}

	[Fact]
	public void WalkingStopsAtWallsAndEdgesAndWhileTheScreenFades()
	{
		using (var play = new Play())
		{
			play.Run("click NewStory", "click Start");
			// Right after Start the screen is still fading, so the move is ignored.
			Assert.NotEqual(FadeInOut.State.Normal, Global.instance.fader.state);
			play.Run("right");
			Assert.Equal((3, 9), play.Cell);

			// Once the tutorial closes, down from row 9 would leave the map and is refused.
			play.Run("wait 1", "click OK", "down");
			Assert.Equal((3, 9), play.Cell);
			// Up 4 reaches (3,5) and right reaches (4,5); the last up is blocked there.
			play.Run("up 4", "right", "up");
			Assert.Equal((4, 5), play.Cell);
			// Down to (4,6), then a held left steps repeatedly until the edge at x 0.
			play.Run("down", "hold left 1.5");
			Assert.Equal((0, 6), play.Cell);
		}
	}

	[Fact]
	public void KeysArePickedUpAndAGoldKeyCountsForEachColour()
	{
		using (var play = new Play())
		{
			play.NewStory();
			var screen = play.Run("right");
			Assert.Contains("popup: 1 GreenKey", screen);
			Assert.Equal(1, play.Hero.GreenKeys);
			Assert.Null(play.Game.map.GetObject(new Vector2(4, 9)));

			// Stepping back left onto the gold key raises each colour by one: green 1 → 2, blue
			// and silver 0 → 1.
			play.Place("key_gold", 3, 9);
			play.Run("left");
			Assert.Equal((2, 1, 1), (play.Hero.GreenKeys, play.Hero.BlueKeys, play.Hero.SilverKeys));
		}
	}

	[Fact]
	public void DoorsOpenOnlyWithAKeyOfTheirColour()
	{
		using (var play = new Play())
		{
			play.NewStory();
			// Route: (3,8), (4,8), (5,8), then up to (5,5); the fourth up meets the door at (5,4)
			// without a key.
			var screen = play.Run("up", "right", "right", "up", "up", "up", "up");
			Assert.Contains("popup: Not enough keys", screen);
			Assert.Equal((5, 5), play.Cell);

			// Back down to (5,8), over to (4,8), down onto the key at (4,9) and back to (5,8); the
			// four ups then spend the key and step into the doorway.
			play.Run("down", "down", "down", "left", "down", "up", "right");
			screen = play.Run("up", "up", "up", "up");
			Assert.Contains("popup: -1 GreenKey", screen);
			Assert.Equal((5, 4), play.Cell);
			Assert.Equal(0, play.Hero.GreenKeys);
			Assert.True(play.Game.map.GetObject(new Vector2(5, 4)).GetComponent<Door>().IsOpen);
		}
	}

	[Fact]
	public void ItemsAddTheirValuesAndAMultiplierMultipliesHealth()
	{
		using (var play = new Play())
		{
			play.NewStory();
			// Five steps right take the key at (4,9) and end on the item at (8,9).
			var screen = play.Run("right", "right", "right", "right", "right");
			Assert.Contains("popup: 100 Gold", screen);
			Assert.Equal(100, play.Hero.gold);

			// The multiplier placed at (7,9) takes health from 1000 to 1200, shown as a gain of
			// 200.
			play.Place("inv_health_multiplier", 7, 9);
			screen = play.Run("left");
			Assert.Equal(1200, play.Hero.health);
			Assert.Contains("popup: 200 Health", screen);
		}
	}

	[Fact]
	public void BattlesAreFoughtOnlyWhenTheHeroCanWin()
	{
		using (var play = new Play())
		{
			play.NewStory();
			// Right twice to (5,9), taking the key, then six ups through the door to (5,3), below
			// the slime at (5,2).
			play.Run("right", "right", "up", "up", "up", "up", "up", "up");
			play.Hero.attack = 3;
			// With 3 attack the battle is refused and no health is lost.
			Assert.Contains("popup: You are too weak!", play.Run("up"));
			Assert.Equal(1000, play.Hero.health);

			play.Hero.attack = 15;
			var screen = play.Run("up");
			Assert.Contains("Added monster to list: Green Slime", screen);
			Assert.Contains("popup: -16 Health", screen);
			// Health 1000 − 16 = 984; the hero stays on (5,3) while the slime's cell empties, and
			// gold and experience rise by 5 each.
			Assert.Equal((984, 5, 5), (play.Hero.health, play.Hero.gold, play.Hero.experience));
			Assert.Equal((5, 3), play.Cell);
			Assert.Null(play.Game.map.GetObject(new Vector2(5, 2)));
			Assert.Contains("<MonsterName>Green Slime</MonsterName>", play.Save("DefeatedMonstersList.dat"));
		}
	}

	[Fact]
	public void StairsLeadUpAndBackToTheLevelAsItWasLeft()
	{
		using (var play = new Play())
		{
			play.NewStory();
			// Six ups end at (5,3); after the item at (4,3), the first up fights the slime and two
			// more reach (5,1), so the next up climbs the stairs at (5,0).
			play.Run("right", "right", "up", "up", "up", "up", "up", "up", "left", "right", "up", "up", "up");
			var screen = play.Run("up", "wait 1");
			Assert.Equal(1, GameController.levelToLoad);
			// Level 1 starts the hero at (0,1), and the slot file already records the new level.
			Assert.Equal((0, 1), play.Cell);
			Assert.Contains("<ActualMapLevel>1</ActualMapLevel>", play.Save("SLOT1_PLAYER.dat"));

			screen = play.Run("up");
			Assert.Equal(0, GameController.levelToLoad);
			// Coming back down puts the hero at (5,1), just below the stairs, with the level as it
			// was left.
			Assert.Equal((5, 1), play.Cell);
			// Carriage returns are dropped so the match holds whatever line endings the output
			// uses.
			Assert.Contains("   #####@####\n   #####.####\n   ###...i###\n   #####/####\n   i.........", screen.Replace("\r", ""));
			// Attack 15, against 10 at the start, shows that gains made on level 0 carried through
			// both stair trips.
			Assert.Equal(15, play.Hero.attack);
		}
	}

	[Fact]
	public void SavingWritesMapHeroAndBestiaryToTheSlot()
	{
		using (var play = new Play())
		{
			play.NewStory();
			// Pause writes the slot: the taken key is gone from the level file, the door is still
			// listed, and the hero file holds one green key.
			play.Run("right", "pause");
			Assert.DoesNotContain("key_green", play.Save("SLOT1_L0.dat"));
			Assert.Contains("<Name>door_green</Name>", play.Save("SLOT1_L0.dat"));
			Assert.Contains("<GreenKeys>1</GreenKeys>", play.Save("SLOT1_PLAYER.dat"));
			Assert.True(File.Exists(Path.Combine(play.Saves, "DefeatedMonstersList.dat")));

			// The player closes the game when the input ends.
			System.Console.SetIn(new StringReader("click LoadStory\nclick Load\nwait 1.5\nright"));
			// Main reads commands from standard input and uses the same saves folder; the loaded
			// hero at (4,9) steps right, so PositionX 5 shows the step was saved.
			Program.Main(new[] { "--saves", play.Saves });
			Assert.Contains("<PositionX>5</PositionX>", play.Save("SLOT1_PLAYER.dat"));
		}
	}
}

public class StoryTests
{
	[Fact]
	public void TutorialsShowOnceAndStayClosedWithTheSave()
	{
		using (var play = new Play())
		{
			play.NewStory();
			// Two steps right to (5,9) bring up the hero-options tutorial.
			Assert.Contains("[HeroOptionsWindow]", play.Run("right", "right"));
			Assert.Contains("<GotIt>", play.Run("click OK", "menu"));
			play.Run("click GotIt", "click SaveAndExit", "wait 1", "click LoadStory", "click Load");

			// After the reload the hero walks to (4,9) and back to (5,9) with no tutorial, and
			// menu opens the options window instead of the GotIt hint.
			var screen = play.Run("wait 1.5", "left", "right", "menu");
			Assert.Equal((5, 9), play.Cell);
			Assert.DoesNotContain("[MovementTutorialWindow]", screen);
			Assert.DoesNotContain("[HeroOptionsWindow]", screen);
			Assert.DoesNotContain("<GotIt>", screen);
			Assert.Contains("[OptionWindow]", screen);
		}
	}

	[Fact]
	public void CutscenesPlayOnceAndTheLastOneLeadsToTheCredits()
	{
		using (var play = new Play())
		{
			play.NewStory();
			// The first visit to level 4 plays its cutscene; after leaving for level 3 and coming
			// back, it does not play again.
			play.Game.GoToLevel(4);
			var screen = play.Run("wait 2");
			Assert.Contains("[CutsceneWindow] (cutscene 0)  (cutscene front 0)  Four floors behind you", screen);
			Assert.DoesNotContain("[CutsceneWindow]", play.Run("click Skip", "wait 1"));
			play.Game.GoToLevel(3);
			play.Run("wait 1");
			play.Game.GoToLevel(4);
			Assert.DoesNotContain("[CutsceneWindow]", play.Run("wait 2"));

			var (x, y) = play.Cell;
			var map = play.Game.map;
			// The first neighbour that is passable and holds no stairs; ?? "" lets empty cells
			// through StartsWith.
			var next = new[] { (x - 1, y, "left"), (x + 1, y, "right"), (x, y - 1, "up"), (x, y + 1, "down") }
				.First(c => map.IsPassable(new Vector2(c.Item1, c.Item2)) && !(map.resourceNames[c.Item1, c.Item2] ?? "").StartsWith("stairs"));
			play.Place("enemy_vampires_lady", next.Item1, next.Item2);
			// Beating the vampires lady with 500 attack and defense plays the final cutscene, then
			// the credits, and ends on the main menu.
			play.Hero.attack = play.Hero.defense = 500;
			screen = play.Run(next.Item3, "wait 1");
			Assert.Contains("the Vampires Lady", screen.Substring(screen.IndexOf("[CutsceneWindow]")));
			Assert.Contains("[Credits]", play.Run("wait 12"));
			Assert.Equal("MainMenu", Host.Scene);
		}
	}
}
