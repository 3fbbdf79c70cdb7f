// Stand-in for the game-statistics web service: listens on 127.0.0.1, prints each request and answers 200.
using System;
using System.IO;
using System.Net;

public static class StatsServer
{
	public static void Main(string[] args)
	{
		string port = args.Length > 0 ? args[0] : "8170";
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		Console.WriteLine("statistics service on http://127.0.0.1:" + port + "/");
		while (true)
		{
			HttpListenerContext context = listener.GetContext();
			string body = new StreamReader(context.Request.InputStream).ReadToEnd();
			Console.WriteLine(context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath + " " + WebUtility.UrlDecode(context.Request.Url.Query) + (body.Length > 0 ? " body: " + body : string.Empty));
			context.Response.StatusCode = 200;
			context.Response.Close();
		}
	}
}
