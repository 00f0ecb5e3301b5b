// Stand-in for the GC portal server: a small HTTP server on loopback that registers and logs in
// players, resets passwords, lists the partner games (games.json beside it) and tells a player's
// GC points. Players are kept in memory while it runs.
//
// Every reply is JSON with "status" ("ok" or "error") and "message":
//   POST /register  form email, name, password, confirm -> "Successfully Registered" or why not
//   POST /login     form name, password                 -> also "name"
//   POST /reset     form email                          -> "Sent ..." for a known e-mail
//   GET  /games                                         -> also "games": [{name, link, image}]
//   GET  /details?name=N                                -> also "name", "points"
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

public class PortalServer
{
	class User
	{
		public string email, name, password;
		public int points;
	}

	private readonly HttpListener listener = new HttpListener();
	private readonly Dictionary<string, User> users = new Dictionary<string, User>();
	private readonly JsonElement games;
	private readonly Task loop;

	public int Port { get; private set; }

	static void Main(string[] args) {
		int port = args.Length > 0 ? int.Parse(args[0]) : 8090;
		Start(port);
		Console.WriteLine("Portal server on http://127.0.0.1:" + port + "/");
		Thread.Sleep(Timeout.Infinite);
	}

	/// <summary>
	/// Starts a server on http://127.0.0.1:port/; Stop() closes it.
	/// </summary>
	public static PortalServer Start(int port) {
		return new PortalServer(port);
	}

	PortalServer(int port) {
		Port = port;
		string file = Path.Combine(Path.GetDirectoryName(typeof(PortalServer).Assembly.Location), "games.json");
		using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(file))) {
			games = document.RootElement.Clone();
		}
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		loop = Task.Run(Serve);
	}

	public void Stop() {
		listener.Close();
		try {
			loop.Wait();
		} catch (AggregateException) {
		}
	}

	async Task Serve() {
		while (listener.IsListening) {
			HttpListenerContext context;
			try {
				context = await listener.GetContextAsync();
			} catch (Exception) {
				return;
			}
			Dictionary<string, object> reply;
			try {
				reply = Handle(context.Request);
			} catch (Exception e) {
				reply = Reply("error", "Server error: " + e.Message);
			}
			byte[] body = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(reply));
			context.Response.ContentType = "application/json";
			context.Response.ContentLength64 = body.Length;
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}
	}

	Dictionary<string, object> Handle(HttpListenerRequest request) {
		NameValueCollection fields = request.QueryString;
		if (request.HttpMethod == "POST") {
			using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8)) {
				fields = HttpUtility.ParseQueryString(reader.ReadToEnd());
			}
		}
		lock (users) {
			switch (request.HttpMethod + " " + request.Url.AbsolutePath) {
			case "POST /register":
				return Register(fields["email"] ?? "", fields["name"] ?? "", fields["password"] ?? "", fields["confirm"] ?? "");
			case "POST /login":
				return Login(fields["name"] ?? "", fields["password"] ?? "");
			case "POST /reset":
				return ResetPassword(fields["email"] ?? "");
			case "GET /games":
				Dictionary<string, object> list = Reply("ok", "");
				list["games"] = games;
				return list;
			case "GET /details":
				return Details(fields["name"] ?? "");
			}
		}
		return Reply("error", "Unknown call " + request.HttpMethod + " " + request.Url.AbsolutePath);
	}

	Dictionary<string, object> Register(string email, string name, string password, string confirm) {
		email = email.Trim();
		name = name.Trim();
		if (email == "" || name == "" || password == "")
			return Reply("error", "Please fill in every field");
		if (email.IndexOf('@') <= 0 || email.IndexOf('@') == email.Length - 1)
			return Reply("error", "Invalid e-mail address");
		if (password != confirm)
			return Reply("error", "Passwords do not match");
		if (users.ContainsKey(name.ToLowerInvariant()))
			return Reply("error", "User name already taken");
		if (FindByEmail(email) != null)
			return Reply("error", "E-mail already registered");
		User user = new User();
		user.email = email;
		user.name = name;
		user.password = password;
		user.points = 0;
		users[name.ToLowerInvariant()] = user;
		return Reply("ok", "Successfully Registered");
	}

	Dictionary<string, object> Login(string name, string password) {
		User user;
		if (!users.TryGetValue(name.Trim().ToLowerInvariant(), out user) || user.password != password)
			return Reply("error", "Wrong user name or password");
		Dictionary<string, object> reply = Reply("ok", "Login Successful");
		reply["name"] = user.name;
		return reply;
	}

	Dictionary<string, object> ResetPassword(string email) {
		User user = FindByEmail(email.Trim());
		if (user == null)
			return Reply("error", "No account with that e-mail");
		return Reply("ok", "Sent a password reset e-mail to " + user.email);
	}

	Dictionary<string, object> Details(string name) {
		User user;
		if (!users.TryGetValue(name.Trim().ToLowerInvariant(), out user))
			return Reply("error", "Unknown user");
		Dictionary<string, object> reply = Reply("ok", "");
		reply["name"] = user.name;
		reply["points"] = user.points;
		return reply;
	}

	User FindByEmail(string email) {
		foreach (User user in users.Values)
			if (string.Equals(user.email, email, StringComparison.OrdinalIgnoreCase))
				return user;
		return null;
	}

	static Dictionary<string, object> Reply(string status, string message) {
		Dictionary<string, object> reply = new Dictionary<string, object>();
		reply["status"] = status;
		reply["message"] = message;
		return reply;
	}
}
