/*
 * Shows one leaderboard row in four UI texts. RankData stores a Highscore and its position, and
 * UpdateTexts writes them out, so any data set after Start appears only once UpdateTexts is called
 * again.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class RankPlayer : MonoBehaviour {

		public Text indexText;
		public Text nickText;
		public Text scoreText;
		public Text timeText;

		private Highscore highscore;
		private int index;

		// Use this for initialization
		void Start () {
				if(highscore == null)
				{
						// If RankData was never called, the row shows blank texts instead of
						// failing on a null highscore.
						highscore = new Highscore();
				}
			UpdateTexts();
		}
	
		public void UpdateTexts()
		{
				UpdateIndex();
		
				nickText.text = highscore.username;
		
				scoreText.text = (highscore.score > 0) ? highscore.score.ToString() : string.Empty;
		
				UpdateTime();
		}

		private void UpdateTime()
		{
				if(highscore.time > 0)
				{
						// Shows whole minutes and two-digit seconds, without wrapping minutes into
						// hours. For example, 3725 seconds gives 62:05.
						TimeSpan t = TimeSpan.FromSeconds(highscore.time);
						timeText.text = string.Format("{0}:{1:D2}",
				            (int)t.TotalMinutes,
				            t.Seconds);
				}
				else
				{
						timeText.text = string.Empty;
				}
		}

		private void UpdateIndex()
		{
				if(index > 0)
				{
						indexText.text = index.ToString();
				}
				else
				{
						indexText.text = string.Empty;
				}
		}

		public void RankData(Highscore newHighscore, int newIndex)
		{
				highscore = newHighscore;
				index = newIndex;
		}

		public void RankData(Highscore newHighscore)
		{
				highscore = newHighscore;
				// An index of -1 makes UpdateIndex leave the position text blank.
				index = -1;
		}

		public void ChangeTextColor(Color newColor)
		{
				indexText.color = newColor;
				nickText.color = newColor;
				scoreText.color = newColor;
				timeText.color = newColor;
		}
}
