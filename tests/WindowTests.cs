/*
 * Tests the in-game windows reached from the option menu: teleport, character upgrades, the
 * merchant's shop, the bestiary, the mini map, the options window itself and the reminder offers.
 * Each test starts a new story in a fresh Play and checks both the printed window and the hero's
 * stats or save files.
 */
using UnityEngine;
using Xunit;

public class WindowTests
{
	[Fact]
	public void TeleportOffersReachedLevelsOnly()
	{
		using (var play = new Play())
		{
			play.NewStory();
			// This is the stairs test's route: through the door, past the slime and up the stairs
			// to level 1.
			play.Run("right", "right", "up 6", "left", "right", "up 4", "wait 1");
			var screen = play.Run("menu", "click Teleport");
			// Only levels 0 and 1 have been reached, so Level2 is not offered.
			Assert.Contains("<Level0>  <Level1>  <Back>", screen);
			Assert.DoesNotContain("<Level2>", screen);

			play.Run("click Level0", "wait 1");
			// Teleporting to level 0 lands on (5,1), below the stairs.
			Assert.Equal((0, (5, 1)), (GameController.levelToLoad, play.Cell));
			play.Run("menu", "click Teleport");
			// Choosing Level0 again closes the window, and the level stays 0.
			Assert.DoesNotContain("[TeleportWindow]", play.Run("click Level0"));
			Assert.Equal(0, GameController.levelToLoad);
		}
	}

	[Fact]
	public void CharacterWindowBuysWithExperience()
	{
		using (var play = new Play())
		{
			play.NewStory();
			// With 110 experience, health goes from 1000 to 1100 and attack from 10 to 15, while
			// defense stays at 10 and all the experience is spent.
			play.Hero.experience = 110;
			var screen = play.Run("menu", "click Character", "click BuyHealth", "click BuyAttack", "click BuyArmor");
			Assert.Contains("[CharacterWindow] 1100  15  10  0  0", screen);
			Assert.Equal((1100, 15, 10, 0), (play.Hero.health, play.Hero.attack, play.Hero.defense, play.Hero.experience));
		}
	}

	[Fact]
	public void MerchantSellsForGold()
	{
		using (var play = new Play())
		{
			play.NewStory();
			// The hero reaches the merchant with 0 gold, so the potion is not sold and health
			// stays 1000.
			Assert.Contains("[ShopWindow]", play.Run("right 4", "up", "up"));
			play.Run("click BuySmallHealthPotion");
			Assert.Equal(1000, play.Hero.health);

			// After fetching the 100 gold at (8,9), the potion (+250 health) and a green key use
			// it all, so green keys reach 2 with the floor key and no blue key is bought.
			play.Run("click Back", "down", "right", "down", "left", "up", "up");
			play.Run("click BuySmallHealthPotion", "click BuyGreenKey", "click BuyBlueKey");
			Assert.Equal((1250, 0, 2, 0), (play.Hero.health, play.Hero.gold, play.Hero.GreenKeys, play.Hero.BlueKeys));
		}
	}

	[Fact]
	public void BestiaryListsBeatenMonstersAcrossStories()
	{
		using (var play = new Play())
		{
			play.NewStory();
			// The seventh up beats the slime; the first story is then saved and closed.
			play.Run("right", "right", "up 7", "menu", "click SaveAndExit", "wait 1");
			play.NewStory("Second");
			// The second story's bestiary still lists the slime, so beaten monsters are kept
			// across stories.
			var screen = play.Run("menu", "click Bestiary");
			Assert.Contains("[BestiaryWindow] Green Slime  A wobbling lump of moss jelly. It hardly knows it is alive.  35  18  3  (Green Slime Photo)", screen);
		}
	}

	[Fact]
	public void MiniMapShowsWhatIsLeftAndTheHero()
	{
		using (var play = new Play())
		{
			play.NewStory();
			var screen = play.Run("menu", "click Map");
			foreach (var thing in new[] { "(gate)", "(doors)", "(merchant)", "(key_green)", "(inv_gold)", "(enemy_slime)", "(player)" })
			{
				Assert.Contains(thing, screen);
			}
			int walls = 0;
			// One mini-map tile is expected for each wall cell.
			foreach (bool wall in play.Game.map.walls) walls += wall ? 1 : 0;
			Assert.Equal(walls, System.Array.FindAll(GameObject.Find("MapWindow").GetComponentsInChildren<UnityEngine.UI.Image>(), i => i.name == "MiniMapTile(Clone)").Length);

			// After the windows are closed and the hero steps right onto the key, the reopened map
			// no longer shows it.
			screen = play.Run("menu", "menu", "menu", "right", "menu", "click Map");
			Assert.DoesNotContain("(key_green)", screen);
		}
	}

	[Fact]
	public void OptionWindowOpensStepsBackClosesAndSavesOnExit()
	{
		using (var play = new Play())
		{
			play.NewStory();
			Assert.Contains("[OptionWindow]", play.Run("menu"));
			var screen = play.Run("click Bestiary");
			// Opening the bestiary is logged as a button press and replaces the options window;
			// menu then steps back to it, and a second press closes it.
			Assert.Contains("Analytics: ButtonPressed ButtonName=Bestiary", screen);
			Assert.DoesNotContain("[OptionWindow]", screen);
			Assert.Contains("[OptionWindow]", play.Run("menu"));
			Assert.DoesNotContain("[OptionWindow]", play.Run("menu"));

			// Tapping OptionButton opens the window by touch; saving at the start cell writes y as
			// −9, the cell row negated.
			play.Run("tap OptionButton", "click SaveAndExit", "wait 1");
			Assert.Equal("MainMenu", Host.Scene);
			Assert.Contains("<PositionY>-9</PositionY>", play.Save("SLOT1_PLAYER.dat"));
		}
	}

	[Fact]
	public void RemindWindowOffersGoldForRatingThenExperienceForLiking()
	{
		using (var play = new Play())
		{
			play.NewStory();
			// The reminder delay is cut to 2 seconds; the test sets it again after the reload.
			Object.FindObjectOfType<RemindWindow>().RemindTimeInSeconds = 2f;
			Assert.Contains("[RemindWindow] Free gold", play.Run("wait 2.5"));
			play.Run("click Confirm");
			// Confirming the first offer raises gold from 0 to 250 and marks the game as rated.
			Assert.Equal(250, play.Hero.gold);
			Assert.True(SomethingFor.IsRated());

			play.Run("menu", "click SaveAndExit", "wait 1", "click LoadStory", "click Load", "wait 1.5");
			Object.FindObjectOfType<RemindWindow>().RemindTimeInSeconds = 2f;
			// The next offer is experience; Cancel closes it, it comes back after the delay, and
			// Confirm gives 250 experience and marks the game as liked.
			Assert.Matches("\\[RemindWindow\\] Free experience .* <Cancel Cancel>", play.Run("wait 2.5"));
			Assert.DoesNotContain("[RemindWindow]", play.Run("click Cancel"));
			play.Run("wait 2.5", "click Confirm");
			Assert.Equal(250, play.Hero.experience);
			Assert.True(SomethingFor.IsLiked());
		}
	}
}
