using Xunit;

public class LeaderboardTests
{
	[Fact]
	public void LeaderboardScreenListsRowsBestFirst()
	{
		using (var server = new TableServer())
		using (var play = new Play(leaderboardUrl: server.Url))
		{
			server.Add("Ann", 900, 300);
			server.Add("Bob", 1500, 620);
			server.Add("Cid", 1200, 125);

			// Times are seconds shown as minutes:seconds (620 → 10:20, 125 → 2:05); ByScore puts
			// the highest score first, ByTime the shortest time.
			Assert.Contains("1  Bob  1500  10:20  2  Cid  1200  2:05  3  Ann  900  5:00", play.Run("click Leaderboard"));
			Assert.Contains("1  Cid  1200  2:05  2  Ann  900  5:00  3  Bob  1500  10:20", play.Run("click ByTime"));
		}
	}

	[Fact]
	public void FinishedGameSendsItsScoreAndShowsIt()
	{
		using (var server = new TableServer())
		using (var play = new Play(leaderboardUrl: server.Url))
		{
			play.NewStory();
			play.Place("enemy_vampires_lady", 2, 9);
			// The vampires lady stands just left of the start cell (3,9); 500 attack and defense
			// win the fight, and the 12-second wait lets the game finish before the score is
			// checked.
			play.Hero.attack = play.Hero.defense = 500;
			play.Run("left", "wait 12");

			Assert.Contains("\"username\":\"Arthur\"", server.Get("tables/highscores"));
			Assert.Contains("<username>Arthur</username>", play.Save("localhighscore.dat"));
			Assert.Matches("\\[Leaderboard\\] <ByScore>  <ByTime>  1  Arthur  [0-9]+  0:[0-9]{2}", play.Run("click Back", "click Leaderboard"));
		}
	}

	[Fact]
	public void TestButtonsCheckRecordsAndSendThePendingOneOnceNamed()
	{
		using (var server = new TableServer())
		using (var play = new Play(leaderboardUrl: server.Url))
		{
			Assert.Contains("[NewRecordWindow]", play.Run("click Leaderboard", "click NewRecord"));
			play.Run("click Insert");
			// Insert before a nick is set sends nothing, so the table stays empty.
			Assert.Equal("[]", server.Get("tables/highscores"));

			play.Run("type RecordNick Zed", "click SetNick");
			var screen = play.Run("click Insert");
			Assert.Contains("\"username\":\"Zed\"", server.Get("tables/highscores"));
			Assert.DoesNotContain("[NewRecordWindow]", screen);
			Assert.Contains("1  Zed", screen);
			play.Run("click LowRecord", "type RecordNick Low", "click SetNick", "click Insert");
			Assert.Matches("\"username\":\"Low\",\"score\":[0-9]{3},", server.Get("tables/highscores"));

			// With 101 better rows the low record no longer qualifies, so no record window opens.
			for (int i = 0; i < 101; i++) server.Add("Pro" + i, 5000, 1000);
			Assert.DoesNotContain("[NewRecordWindow]", play.Run("click LowRecord"));
		}
	}
}
