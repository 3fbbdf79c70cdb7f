// Stand-in for the game engine's web request: a real HTTP GET, or POST with form bytes and headers, done in the background.
using System;
using System.Collections;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;

namespace UnityEngine
{
	public class WWW
	{
		private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

		/// <summary>Where set, every request goes to this address instead, keeping its path and query (a hosts entry of the device).</summary>
		public static string Redirect;

		private volatile bool done;
		private readonly HttpRequestMessage request;

		public WWW(string url) : this(url, null, null)
		{
		}

		public WWW(string url, byte[] postData, Hashtable headers)
		{
			if (Redirect != null)
			{
				url = Redirect.TrimEnd('/') + new Uri(url).PathAndQuery;
			}
			request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
			if (postData != null)
			{
				request.Content = new ByteArrayContent(postData);
				request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
			}
			if (headers != null)
			{
				foreach (DictionaryEntry header in headers)
				{
					request.Headers.TryAddWithoutValidation((string)header.Key, header.Value.ToString());
				}
			}
			Console.WriteLine("request: " + request.Method + " " + url);
			client.SendAsync(request).ContinueWith(t => done = true);
		}

		public bool isDone
		{
			get { return done; }
		}

		/// <summary>Releases the request and its form bytes.</summary>
		public void Dispose()
		{
			request.Dispose();
		}

		public static string EscapeURL(string s)
		{
			return WebUtility.UrlEncode(s);
		}
	}
}
