/*
 * Starts the stand-in table server (stubs/LeaderboardServer, built beside the tests) on a free
 * loopback port for one test, and adds rows to it as other players would.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;

/// <summary>
/// Reserves a port by letting the system pick one for a throwaway TcpListener and then freeing it,
/// and runs the server dll with dotnet on that Url. The dll path climbs four folders above the test
/// build and reuses its configuration and framework folder names, so both projects must be built
/// the same way. Output is read and discarded, and the constructor polls GET tables/highscores up
/// to 100 times, 100 ms apart; .Result wraps failures in AggregateException. Get and Add block
/// until the server answers, and Dispose kills the process.
/// </summary>
public class TableServer : IDisposable
{
	private readonly Process process;
	public readonly string Url;
	public readonly HttpClient Client = new HttpClient();

	public TableServer()
	{
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		Url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/";
		listener.Stop();
		var build = new DirectoryInfo(AppContext.BaseDirectory);
		string dll = Path.Combine(build.Parent.Parent.Parent.Parent.FullName, "stubs", "LeaderboardServer", "bin", build.Parent.Name, build.Name, "LeaderboardServer.dll");
		var start = new ProcessStartInfo("dotnet", "\"" + dll + "\" --urls " + Url.TrimEnd('/')) { RedirectStandardOutput = true, UseShellExecute = false };
		start.Environment["Logging__LogLevel__Default"] = "Warning";
		process = Process.Start(start);
		process.OutputDataReceived += (sender, line) => { };
		process.BeginOutputReadLine();
		for (int i = 0; i < 100; i++)
		{
			try
			{
				Get("tables/highscores");
				return;
			}
			catch (AggregateException)
			{
				Thread.Sleep(100);
			}
		}
	}

	public string Get(string path) { return Client.GetStringAsync(Url + path).Result; }

	public HttpResponseMessage Add(string username, int score, int time)
	{
		string row = "{\"username\":\"" + username + "\",\"score\":" + score + ",\"time\":" + time + "}";
		return Client.PostAsync(Url + "tables/highscores", new StringContent(row, Encoding.UTF8, "application/json")).Result;
	}

	public void Dispose()
	{
		process.Kill();
		process.WaitForExit();
	}
}
