// A plain stand-in of the score server (the online leaderboard the game posts to), not the server
// itself: it answers the two requests FacebookManager sends, createScore and getScores, on
// 127.0.0.1 at the port given on the command line, and keeps the scores in memory per game id.
// The api key is not checked.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;
using System.Xml.Linq;

public sealed class ScoreServer : IDisposable
{
	readonly HttpListener listener = new HttpListener();
	readonly Dictionary<string, List<KeyValuePair<string, int>>> tables = new Dictionary<string, List<KeyValuePair<string, int>>>();

	public int Port { get; private set; }
	public string Url { get { return "http://127.0.0.1:" + Port; } }

	public ScoreServer (int port)
	{
		Port = port;
		listener.Prefixes.Add(Url + "/");
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	// One on a loopback port that is free now.
	public static ScoreServer OnFreePort ()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return new ScoreServer(port);
	}

	public void Dispose () { listener.Close(); }

	void Serve ()
	{
		while (true)
		{
			HttpListenerContext context;
			try { context = listener.GetContext(); }
			catch (Exception) { return; }
			int status = 200;
			string body;
			try { body = Answer(context.Request.Url.AbsolutePath, Fields(context.Request)); }
			catch (ArgumentException e) { status = 400; body = new XElement("error", e.Message).ToString(); }
			if (body == null) { status = 404; body = new XElement("error", "No such request").ToString(); }
			byte[] bytes = Encoding.UTF8.GetBytes(body);
			context.Response.StatusCode = status;
			context.Response.ContentType = "text/xml; charset=utf-8";
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}
	}

	// The query string's fields and, for a POST, the form's.
	static NameValueCollection Fields (HttpListenerRequest request)
	{
		NameValueCollection fields = HttpUtility.ParseQueryString(request.Url.Query);
		if (request.HasEntityBody)
			using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
				fields.Add(HttpUtility.ParseQueryString(reader.ReadToEnd()));
		return fields;
	}

	static string Required (NameValueCollection fields, string name)
	{
		string value = fields[name];
		if (string.IsNullOrEmpty(value)) throw new ArgumentException("Missing " + name);
		return value;
	}

	static int Number (string value, string name)
	{
		int n;
		if (!int.TryParse(value, out n)) throw new ArgumentException("Not a number: " + name);
		return n;
	}

	string Answer (string path, NameValueCollection fields)
	{
		string request = path.Substring(path.LastIndexOf('/') + 1);
		if (request == "createScore")
		{
			string gameId = Required(fields, "game_id"), username = Required(fields, "username");
			int score = Number(Required(fields, "score"), "score");
			lock (tables)
			{
				if (!tables.ContainsKey(gameId)) tables[gameId] = new List<KeyValuePair<string, int>>();
				tables[gameId].Add(new KeyValuePair<string, int>(username, score));
			}
			return new XElement("success", "The score has been saved").ToString();
		}
		if (request == "getScores")
		{
			string gameId = Required(fields, "game_id");
			string orderBy = fields["order_by"] ?? "score", order = fields["order"] ?? "desc";
			int limit = fields["limit"] == null ? int.MaxValue : Number(fields["limit"], "limit");
			List<KeyValuePair<string, int>> scores;
			lock (tables) scores = tables.ContainsKey(gameId) ? tables[gameId].ToList() : new List<KeyValuePair<string, int>>();
			if (orderBy != "score") throw new ArgumentException("Cannot order by " + orderBy);
			IEnumerable<KeyValuePair<string, int>> ordered = order == "asc" ? scores.OrderBy(s => s.Value) : scores.OrderByDescending(s => s.Value);
			return new XElement("scores", ordered.Take(limit).Select(s => new XElement("player", new XAttribute("username", s.Key),
				new XElement("score", new XAttribute("score", s.Value))))).ToString(SaveOptions.DisableFormatting);
		}
		return null;
	}

	// dotnet run --project stubs/ScoreServer -- 5080
	public static void Main (string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : 5080;
		using (new ScoreServer(port))
		{
			Console.WriteLine("Score server (stand-in) listening on http://127.0.0.1:" + port + "; Ctrl+C stops it.");
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
