/*
 * Drives the main menu through Play: saving and loading story slots, deleting one, moving between
 * menu windows, quitting on a menu press, and the rate, like and ad flows. SaveAndExit is the
 * common way back to the menu; it waits one second before the next command.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests
{
	private static void SaveAndExit(Play play) { play.Run("menu", "click SaveAndExit", "wait 1"); }

	[Fact]
	public void ContinueLoadsTheChosenSlotAsItWasSaved()
	{
		using (var play = new Play())
		{
			play.NewStory("First");
			// One step right from (3,9) picks up the green key at (4,9), which the load must bring
			// back.
			play.Run("right");
			SaveAndExit(play);
			play.Run("click NewStory", "type Nick Second", "click Start", "wait 1.5");
			SaveAndExit(play);

			var screen = play.Run("click LoadStory");
			// The newer story is listed first, so Load 2 picks First.
			Assert.True(screen.IndexOf("Second") < screen.IndexOf("First"));
			play.Run("click Load 2", "wait 1.5");

			Assert.Equal("First", GameController.userNick);
			Assert.Equal((4, 9), play.Cell);
			Assert.Equal(1, play.Hero.GreenKeys);
			// The key stays taken after loading, and exactly one merchant exists, so loading adds
			// no second copy of the level's objects.
			Assert.Null(play.Game.map.GetObject(new Vector2(4, 9)));
			Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.tag == "Merchant");
		}
	}

	[Fact]
	public void DeletingAStoryRemovesItsFilesAndButton()
	{
		using (var play = new Play())
		{
			play.NewStory();
			SaveAndExit(play);
			Assert.Contains("[DeleteSaveScreen] Delete this story?", play.Run("click LoadStory", "click Delete"));

			// A slot-10 file shares the SLOT1 prefix; it must survive, so deletion has to match
			// SLOT1_ only.
			File.WriteAllText(Path.Combine(play.Saves, "SLOT10_PLAYER.dat"), "");
			var screen = play.Run("click Yes");
			Assert.DoesNotContain("<Load>", screen);
			Assert.Empty(Directory.GetFiles(play.Saves, "SLOT1_*"));
			Assert.True(File.Exists(Path.Combine(play.Saves, "SLOT10_PLAYER.dat")));
			Assert.DoesNotContain("SLOT1", play.Save("LoadStatesInformations.dat"));
		}
	}

	[Fact]
	public void MenuWindowsChangeAndTheMenuButtonStepsBackOrQuits()
	{
		using (var play = new Play())
		{
			Assert.Contains("[Credits]", play.Run("click Credits"));
			var screen = play.Run("menu");
			Assert.Contains("[Menu]", screen);
			Assert.DoesNotContain("[Credits]", screen);
			Assert.False(Application.quitRequested);

			play.Run("click Credits");
			// Held for a second, Menu still steps back only once: the Menu window shows and no
			// quit is asked for, while the next press, from the Menu window, quits.
			Input.Hold("Menu", true);
			Assert.Contains("[Menu]", play.Run("wait 1"));
			Input.Release();
			Assert.False(Application.quitRequested);
			play.Run("menu");
			Assert.True(Application.quitRequested);
		}
	}

	[Fact]
	public void RatingAndLikingAreRememberedAndRewardedInANewStory()
	{
		using (var play = new Play())
		{
			var log = play.Run("click Rate", "click Rate", "click Like", "click Youtube");
			Assert.Contains("OpenURL: market://details?id=com.pelveriostudio.darktowerfree", log);
			// Two pieces mean exactly one rate event, though Rate was clicked twice.
			Assert.Equal(2, log.Split("AppMetrica event: rate").Length);
			Assert.Contains("AppMetrica event: like", log);
			Assert.Contains("OpenURL: https://www.youtube.com/", log);

			play.NewStory();
			// A new story starts with 0 gold otherwise, so the 500 here is the reward for rating
			// and liking.
			Assert.Equal(500, play.Hero.gold);
		}
	}

	[Fact]
	public void AdsShowAfterPlaysUntilRatedAndLiked()
	{
		using (var play = new Play())
		{
			var menu = play.Run("show");
			// The lookahead requires a cross-promotion icon whose name does not start with
			// darktower.
			Assert.Matches("<CrossPromotion \\((?!darktower)[a-z]+Icon\\)>", menu);
			Assert.Contains("OpenURL: https://play.google.com/store/apps/developer", play.Run("click LocalizedAd"));
		}
		using (var play = new Play(scene: "AdsExample"))
		{
			// Four plays pass without an ad; the fifth shows one and stops time, and clicking the
			// ad opens the store page and restarts time.
			Assert.DoesNotContain("[Ads(Clone)]", play.Run("click Play", "click Play", "click Play", "click Play"));
			var screen = play.Run("click Play");
			Assert.Matches("\\[Ads\\(Clone\\)\\] <Ad \\([a-z]+Landscape\\)>", screen);
			Assert.Equal(0f, Time.timeScale);
			Assert.Contains("OpenURL: market://details?id=", play.Run("click Ad"));
			Assert.Equal(1f, Time.timeScale);

			play.Run("click Rate", "click Like");
			// Even with NextAd set to 0, no ad shows once the player has rated and liked, and the
			// reloaded scene has no Rate button.
			PlayerPrefs.SetInt("NextAd", 0);
			Assert.DoesNotContain("[Ads(Clone)]", play.Run("click Play"));
			UnityEngine.SceneManagement.SceneManager.LoadScene("AdsExample");
			Assert.DoesNotContain("<Rate>", play.Run("wait 1"));
			Assert.True(SomethingFor.IsLiked() && SomethingFor.IsRated());
		}
	}
}
