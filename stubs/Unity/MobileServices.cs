/*
 * Stand-in for the parts of the Unity3dAzure.MobileServices plug-in that src/ lacks: the client
 * and its tables, over HTTP with RestSharp. Query sends GET tables/NAME with $filter, $orderby and
 * $top; Insert sends POST tables/NAME with the row as JSON. The callback runs on the engine's loop
 * once the answer is in.
 */
using System;
using System.Collections.Generic;
using RestSharp;
using UnityEngine;

namespace Unity3dAzure.MobileServices
{
	public interface IAzureDataModel
	{
		string GetId();
	}

	public class CustomQuery
	{
		public string Filter { get; private set; }
		public string OrderBy { get; private set; }
		public string Top { get; private set; }

		public CustomQuery(string filter, string orderBy, string top)
		{
			Filter = filter;
			OrderBy = orderBy;
			Top = top;
		}
	}

	public class MobileServiceClient
	{
		private readonly RestClient client;

		public MobileServiceClient(string appUrl)
		{
			client = new RestClient(appUrl);
		}

		public MobileServiceTable<T> GetTable<T>(string tableName)
		{
			return new MobileServiceTable<T>(client, tableName);
		}

		public override string ToString() { return "MobileServiceClient " + client.BaseUrl; }
	}

	public class MobileServiceTable<E>
	{
		private readonly RestClient client;
		private readonly string name;

		public MobileServiceTable(RestClient client, string name)
		{
			this.client = client;
			this.name = name;
		}

		public void Query<T>(CustomQuery query, Action<IRestResponse<List<T>>> callback)
		{
			var request = new RestRequest("tables/" + name, Method.GET);
			request.AddQueryParameter("$filter", query.Filter);
			request.AddQueryParameter("$orderby", query.OrderBy);
			request.AddQueryParameter("$top", query.Top);
			Send(request, callback);
		}

		public void Insert<T>(T item, Action<IRestResponse<T>> callback)
		{
			var request = new RestRequest("tables/" + name, Method.POST);
			request.AddJsonBody(item);
			Send(request, callback);
		}

		private void Send<T>(RestRequest request, Action<IRestResponse<T>> callback)
		{
			Engine.Await();
			client.ExecuteAsync<T>(request, (response, handle) => Engine.Answer(() => callback(response)));
		}

		public override string ToString() { return "MobileServiceTable " + name; }
	}
}
