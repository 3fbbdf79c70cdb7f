/*
 * Runs the game and its TwitterClient against a small HTTP listener on the loopback interface and
 * checks the requests they send. Service records every request as one line on a background thread,
 * and tests read those lines through Awaited, which polls because requests arrive while frames are
 * still running.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

public class ServiceTests : GameTest
{
	/// <summary>A web service on this machine that answers 200 and keeps a line a request.</summary>
	sealed class Service : IDisposable
	{
		private readonly HttpListener listener = new HttpListener();
		public readonly ConcurrentQueue<string> Requests = new ConcurrentQueue<string>();
		public readonly string Url;

		public Service()
		{
			// Binding to port 0 makes the system pick a free port; the probe is stopped so that
			// HttpListener can take that port.
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
			probe.Stop();
			listener.Prefixes.Add(Url);
			listener.Start();
			new Thread(Serve) { IsBackground = true }.Start();
		}

		private void Serve()
		{
			try
			{
				while (true)
				{
					// GetContext blocks until a request comes in; Dispose closes the listener,
					// which makes it throw and ends the loop.
					HttpListenerContext context = listener.GetContext();
					string body = new StreamReader(context.Request.InputStream).ReadToEnd();
					// Method, raw URL, body and Authorization header go into one line, joined by
					// spaces, so checks can match on a plain substring.
					Requests.Enqueue(context.Request.HttpMethod + " " + context.Request.RawUrl + " " + body + " " + context.Request.Headers["Authorization"]);
					context.Response.Close();
				}
			}
			catch (HttpListenerException)
			{
			}
		}

		/// <summary>Waits up to five seconds for a request that holds the text.</summary>
		public string Awaited(string text)
		{
			// 500 tries of 10 ms make up the five seconds; the queue is never emptied, so an
			// earlier request can match again.
			for (int i = 0; i < 500; i++)
			{
				string found = Requests.FirstOrDefault(r => r.Contains(text));
				if (found != null)
				{
					return found;
				}
				Thread.Sleep(10);
			}
			// An empty string makes the caller's Contains or Equal fail with a readable message.
			return string.Empty;
		}

		public void Dispose()
		{
			listener.Close();
		}
	}

	[Fact]
	public void TrackerSendsTheSessionAndEachGameOverWithItsScoreToTheService()
	{
		using (Service service = new Service())
		{
			StartGame(service.Url + "API/v0.1/");
			StepAside();
			Do("run 60");
			Hit(ObjectType.NormalBlade);
			int score = HighscoreHelper.TotalScore;
			Do("click GameOverMenuButton", "run 1", "click QuitButton");
			Assert.Contains("model=Generic+Android+phone", service.Awaited("/API/v0.1/Device/registerdevice/?"));
			Assert.Contains("device_id=", service.Awaited("/API/v0.1/Session/startsession/?"));
			string gameplay = service.Awaited("/API/v0.1/Gameplay/registergameplay/?");
			Assert.Contains("score=" + score + "&", gameplay);
			Assert.Contains("gameover_scenario=Start&", gameplay);
			Assert.Contains("is_crashed=False", service.Awaited("/API/v0.1/Session/endsession/?"));
		}
	}

	/// <summary>Posts a status through a new TwitterClient, then runs frames until its object is gone or five seconds pass.</summary>
	static TwitterClient Tweeted()
	{
		TwitterClient client = new GameObject("TwitterClient").AddComponent<TwitterClient>();
		client.MakeRequest("player", "secret", "falling & 2+2=4%");
		// Unity's overloaded == counts a destroyed object as null, so the loop ends once the
		// client has removed itself.
		for (int i = 0; i < 500 && client != null; i++)
		{
			Engine.Step();
			Thread.Sleep(10);
		}
		return client;
	}

	[Fact]
	public void TwitterClientPostsTheEscapedStatusWithBasicAuthorizationKeepsNoPasswordAndGoesAwayOnceDone()
	{
		using (Service service = new Service())
		{
			PlayerPrefs.SetString("twitter_password", "secret");
			WWW.Redirect = service.Url;
			Assert.True(Tweeted() == null);
			// The status must arrive form-encoded: spaces as +, & as %26, + as %2B, = as %3D and %
			// as %25.
			Assert.Equal("POST /1/statuses/update.xml status=falling+%26+2%2B2%3D4%25 Basic cGxheWVyOnNlY3JldA==", service.Awaited("statuses"));
			Assert.Equal("player", PlayerPrefs.GetString("twitter_username"));
			// The stored password must be cleared once the request is done.
			Assert.Equal(string.Empty, PlayerPrefs.GetString("twitter_password"));
		}
		// With the requests sent somewhere other than the service, the client must still go away.
		WWW.Redirect = "http://127.0.0.1:9/";
		Assert.True(Tweeted() == null);
	}
}
