/*
 * Drives the leaderboard by hand. The buttons create random scores, ask Leaderboard whether each
 * one would rank, show the new-record window when a check passes, and send the pending score on
 * demand. isInserting blocks a second insert while one is in flight.
 */
using UnityEngine;
using System.Collections.Generic;
using RestSharp;

public class TestLeaderboard : MonoBehaviour {

		public Leaderboard leaderboard;
		public GameObject newRecordWindow;
		private bool isInserting;
		private bool showNewRecordWinndow;

		public void NewRecordButton()
		{
				
				Highscore score = new Highscore();
				// Random.Range with ints excludes the upper bound, so scores run from 1000 to 9999
				// and times from 5000 to 59999.
				score.score = Random.Range(1000, 10000);
				score.time = Random.Range(5000, 60000);
				score.username = string.Empty;
				
				leaderboard.SetNewScore(score);
				leaderboard.OpenNewRecordWindowIfSucces(score, true, OnCheckNewRecordCompleted);
				// The checks by score and by time share one callback, so either one passing opens
				// the window.
				leaderboard.OpenNewRecordWindowIfSucces(score, false, OnCheckNewRecordCompleted);
		}

		public void Update()
		{
				if(showNewRecordWinndow)
				{
						// The window is never deactivated. Every frame it is placed at the origin
						// to show it, or 20 units to the right to hide it.
						newRecordWindow.transform.position = Vector3.zero;
				}
				else
				{
						newRecordWindow.transform.position = new Vector3(20.0f, 0.0f, 0.0f);
				}
		}

		public void LowRecordButton()
		{
				Highscore score = new Highscore();
				score.score = Random.Range(100, 1000);
				score.time = Random.Range(5000, 6000);
				score.username = string.Empty;

				leaderboard.SetNewScore(score);
				leaderboard.OpenNewRecordWindowIfSucces(score, true, OnCheckNewRecordCompleted);
				leaderboard.OpenNewRecordWindowIfSucces(score, false, OnCheckNewRecordCompleted);
		}

		private void OnCheckNewRecordCompleted(IRestResponse<List<Highscore>> response)
		{
				
				if(response.StatusCode == System.Net.HttpStatusCode.OK)
				{
						Debug.Log("OnReadItemsCompleted data: " + response.Content);
						
						List<Highscore> items = response.Data;
		

						// A count below 100 means fewer than 100 rows rank above the candidate,
						// so it fits in the top 100.
						if(items.Count < 100)
						{
								showNewRecordWinndow = true;
						}
				}
				else
				{
						Debug.Log("Error Status:" +response.StatusCode + " Uri: " + response.ResponseUri);

				}
		}

		public void HideNewRecordWindow(){
				Debug.Log("HideWindow");
				showNewRecordWinndow = false;
		}
		


		
		public void InsertNewRecord() {

				if(!isInserting)
				{
						isInserting = true;
						if(!leaderboard.InsertItem(OnInsertItemCompleted))
						{
								// InsertItem refuses an empty username, which is what these
								// buttons create, so SetNewNick must run first. Clearing the flag
								// here lets the player retry.
								isInserting = false;
						}
				}
				

		}

		private void OnInsertItemCompleted(IRestResponse<Highscore> response)
		{
				if(response.StatusCode == System.Net.HttpStatusCode.Created)
				{
						Debug.Log("OnInsertItemCompleted: " + response.Data);
						HideNewRecordWindow();
						leaderboard.QueryItemsByHighscore();
				}
				else
				{
						Debug.Log("Error Status:" +response.StatusCode + " Uri: " + response.ResponseUri);
				}
				// The flag is cleared on both outcomes, so a failed insert can be retried.
				isInserting = false;
		}
}
