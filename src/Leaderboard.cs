/*
 * Talks to a cloud table of Highscore rows. Start builds the client and table from the inspector
 * URL and table name, and every later call goes through that table, so nothing may run before
 * Start. Queries fill highscores and raise canGenerateNewRank for other components to poll.
 * Inserts send either a given score or the pending _score, which SetNewScore sets and SetNewNick
 * renames, and a successful default insert replaces _score with the server's copy.
 */
using UnityEngine;
using Unity3dAzure.MobileServices;
using System.Collections.Generic;
using System.Net;
using RestSharp;

public class Leaderboard : MonoBehaviour {
		
		[SerializeField] private string _appUrl = "PASTE_YOUR_APP_URL";
		[SerializeField] private string _tableName = "PASTE_YOUR_TABLE_NAME";

		private MobileServiceClient _client;
		private MobileServiceTable<Highscore> _table;
		
		private Highscore _score;
		
		[HideInInspector]
		public List<Highscore> highscores = new List<Highscore>();
		[HideInInspector]
		public bool canGenerateNewRank;
		
		void Start () 
		{
				highscores = new List<Highscore>();
				Debug.Log("Azure App Service");
				_client = new MobileServiceClient(_appUrl);
				Debug.Log(_client);
				_table = _client.GetTable<Highscore>(_tableName);
				Debug.Log(_table);
		}
		
		public void QueryItemsByHighscore()
		{

				// Lists up to 100 rows with a positive score, highest first, so rows with a score
				// of 0 are left out.
				string filter = string.Format("score gt {0}", 0);
				string order = "score desc";
				string top = "100";
				
				var query = new CustomQuery(filter, order, top);

				QueryItems(query);
		}

		public void QueryItemsByTime()
		{
				
				// The time list also drops zero times, but it sorts ascending, so the shortest
				// play time comes first.
				string filter = string.Format("time gt {0}", 0);
				string order = "time asc";
				string top = "100";
				
				var query = new CustomQuery(filter, order, top);

				QueryItems(query);

		}

		private void QueryItems(CustomQuery query)
		{

				_table.Query<Highscore>(query, OnReadItemsCompleted);
		}

		private void QueryItems(CustomQuery query, System.Action<IRestResponse<List<Highscore>>> callback)
		{
				_table.Query<Highscore>(query, callback);
		}

	private void OnReadItemsCompleted(IRestResponse<List<Highscore>> response)
	{
			if (response == null) 
			{
					Debug.Log("Error: Response == null");
					return;
			}

			if(response.StatusCode == HttpStatusCode.OK)
			{
					Debug.Log("OnReadItemsCompleted data: " + response.Content);
					
					List<Highscore> items = response.Data;
					Debug.Log("Read items count: " + items.Count);
					
					// The whole list is replaced rather than merged, so it always reflects the
					// latest successful query.
					highscores = items;
					canGenerateNewRank = true;
			}
			else
			{
					Debug.Log("Error Status:" +response.StatusCode + " Uri: " + response.ResponseUri);
			}
	}
	

		
		/// <summary>
		/// Inserts the item in the table. Make sure that the username is at least one letter already.
		/// Dont need to provide an id as azure will do this when inserting.
		/// Id must be of format string.
		/// </summary>
		public bool InsertItem()
		{
				if(isValid(_score))
				{
						_table.Insert<Highscore>(_score, OnInsertItemCompleted);
						return true;
				}

				return false;
		}

		public bool InsertItem(Highscore score)
		{
				if(isValid(score))
				{
						_table.Insert<Highscore>(score, OnInsertItemCompleted);
						return true;
				}
				
				return false;
		}

		public bool InsertItem(Highscore score, System.Action<IRestResponse<Highscore>> callback)
		{
				if(isValid(score))
				{
						_table.Insert<Highscore>(score, callback);
						return true;
				}
				
				return false;
		}

		public bool InsertItem(System.Action<IRestResponse<Highscore>> callback)
		{
				if(isValid(_score))
				{
						_table.Insert<Highscore>(_score, callback);
						return true;
				}
				return false;
		}

		private bool isValid(Highscore highscore)
		{
				// An empty username returns false and nothing is sent. A null highscore or a null
				// username throws here.
				if(highscore.username.Length > 0)
				{
						return true;
				}
				Debug.Log("username needs to be at least 1 letter");
				return false;
		}

	private void OnInsertItemCompleted(IRestResponse<Highscore> response)
	{

			if(response.StatusCode == HttpStatusCode.Created)
			{
				Debug.Log("OnInsertItemCompleted: " + response.Data);
				
				Highscore item = response.Data;
				// This keeps the row the server returned, which carries the id assigned on insert.
				_score = item;
				
			}
			else
			{
					Debug.Log("Error Status:" +response.StatusCode + " Uri: " + response.ResponseUri);
			}
	}

		public void SetNewNick(string nick)
		{
				// SetNewScore must run first, because with no pending score this line throws.
				_score.username = nick;
		}

    /// <summary>
    ///  Invokes callback with 100+1 scores, which should allow working with scrollrect in NewRecordWindowController
    /// </summary>
    public void OpenNewRecordWindowIfSucces(Highscore score, bool byScore, System.Action<IRestResponse<List<Highscore>>> callback)
		{
				string filter;
				if(byScore)
				{
						// The query counts how many rows beat the candidate: rows with a higher
						// score when byScore is true, otherwise rows with a shorter time. Asking
						// for 101 rows lets the caller tell whether 100 or fewer rank above it.
						// For example, 40 higher scores return 40 rows, which fits within the top
						// 100.
						filter = string.Format("score gt {0}", score.score);
				}
				else
				{
						filter = string.Format("time lt {0}", score.time);
				}

				string order = "score desc";
				string top = "101";
				
				var query = new CustomQuery(filter, order, top);
			
				QueryItems(query, callback);
		}

		public void SetNewScore(Highscore score)
		{
				_score = score;
		}
}
