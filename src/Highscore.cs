/*
 * Represents one leaderboard row (id, username, score and time) as sent to and read from the cloud
 * table; ToString prints the id last.
 */
using System;

[Serializable]
public class Highscore
{
	public Highscore ()
	{

	}

	public string id { get; set; }

	public string username { get; set; }

	public int score { get; set; }

	public int time { get; set; }

	public override string ToString()
	{
		return string.Format("username: {1} score: {2} time:{3} id: {0}", id, username, score, time);
	}
}
