// Stand-in for the game's server: the HTTP listener on 127.0.0.1, the routing of POST /api/<path> and the reply envelope.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	/// <summary>
	/// An error the client handles: sent as {"result":"1","data":{"errorCode":Code,"errorMessage":...}}.
	/// </summary>
	public class ApiError : Exception
	{
		public int Code;

		public ApiError(int code, string message) : base(message)
		{
			Code = code;
		}

		// Codes the client names: 4/5 (Login, BindAcc), 6 (BindAcc invalid), 22 (breed limit), 32 (APIError.not_enough_space),
		// 61-64 (MyCard). The others are this stand-in's own and reach the client's generic error dialog.
		public const int Wrong = 4, NotExist = 5, AccountExist = 5, Invalid = 6, NotEnoughCurrency = 10, NotEnoughAP = 11, NotEnoughItem = 12,
			NotFound = 13, NotAllowed = 14, AlreadyDone = 16, BreedLimit = 22, NotEnoughSpace = 32, StoreUnpaid = 60, CardUnpaid = 61;
	}

	/// <summary>
	/// A session error (result "4"): the request names no known user.
	/// </summary>
	public class SessionError : Exception
	{
	}

	/// <summary>
	/// One request: its form fields, the user it comes from, the clock and a seeded draw.
	/// </summary>
	public class Call
	{
		public Server Server;
		public string Path;
		public Dictionary<string, string> Form = new Dictionary<string, string>();
		public bool BareData;
		private UserState _user;

		public State State { get { return Server.State; } }
		public GameData Data { get { return Server.Data; } }
		public int Now { get { return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds(); } }

		public string Str(string key)
		{
			string v;
			return Form.TryGetValue(key, out v) ? v : string.Empty;
		}

		public int Int(string key)
		{
			int v;
			return int.TryParse(Str(key).Trim(), out v) ? v : 0;
		}

		public bool Bool(string key)
		{
			string v = Str(key).Trim();
			return v.Equals("true", StringComparison.OrdinalIgnoreCase) || v == "1";
		}

		public List<int> IntList(string key)
		{
			List<int> list = new List<int>();
			foreach (string part in Str(key).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
			{
				int v;
				if (int.TryParse(part.Trim(), out v))
				{
					list.Add(v);
				}
			}
			return list;
		}

		/// <summary>
		/// The user named by the request's uid (every request carries it). AP is brought up to date on the way.
		/// </summary>
		public UserState User
		{
			get
			{
				if (_user == null)
				{
					_user = State.UserByUid(Str("uid"));
					if (_user == null)
					{
						throw new SessionError();
					}
					Rules.RefreshAP(this, _user);
				}
				return _user;
			}
		}

		/// <summary>
		/// A draw seeded by the request's content (path and fields, without the per-request hash, session and signature)
		/// and the user's action counter, so the same request in the same state draws the same.
		/// </summary>
		public Random Rng(params object[] extra)
		{
			StringBuilder sb = new StringBuilder(Path);
			foreach (var p in Form.OrderBy(p => p.Key, StringComparer.Ordinal))
			{
				if (p.Key == "hash" || p.Key == "sc" || p.Key == "session")
				{
					continue;
				}
				sb.Append('&').Append(p.Key).Append('=').Append(p.Value);
			}
			foreach (object o in extra)
			{
				sb.Append('|').Append(o);
			}
			uint h = 2166136261;
			foreach (char c in sb.ToString())
			{
				h = (h ^ c) * 16777619;
			}
			return new Random((int)(h & 0x7fffffff));
		}
	}

	/// <summary>
	/// The game's server, in-process: Start(port) listens on http://127.0.0.1:port/, Stop() ends it.
	/// </summary>
	public class Server
	{
		public int Port { get; private set; }
		public string BaseAddress { get { return "http://127.0.0.1:" + Port; } }
		public GameData Data { get; private set; }
		public State State { get; private set; }

		private readonly Dictionary<string, Func<Call, JToken>> routes = new Dictionary<string, Func<Call, JToken>>();
		private readonly object gate = new object();
		private HttpListener listener;
		private Thread thread;

		public Server(string resourcesDir = null)
		{
			Data = GameData.Load(resourcesDir);
			State = new State();
			ConfigApi.Register(routes);
			UserApi.Register(routes);
			HorseApi.Register(routes);
			JockeyApi.Register(routes);
			FacilityApi.Register(routes);
			RaceApi.Register(routes);
			ShopApi.Register(routes);
			FriendApi.Register(routes);
			MailApi.Register(routes);
			AuctionApi.Register(routes);
			Setup.CreateBuiltInUsers(this);
			AuctionApi.Refill(this);
		}

		/// <summary>
		/// Listens on the given loopback port; 0 picks a free one.
		/// </summary>
		public void Start(int port)
		{
			if (port <= 0)
			{
				TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			Port = port;
			listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			thread = new Thread(Loop) { IsBackground = true, Name = "GameServer" };
			thread.Start();
		}

		public void Stop()
		{
			if (listener != null)
			{
				listener.Stop();
				listener.Close();
				listener = null;
			}
		}

		public IEnumerable<string> Paths { get { return routes.Keys; } }

		private void Loop()
		{
			HttpListener l = listener;
			while (l != null && l.IsListening)
			{
				HttpListenerContext ctx;
				try
				{
					ctx = l.GetContext();
				}
				catch (Exception)
				{
					break;
				}
				ThreadPool.QueueUserWorkItem(_ => Serve(ctx));
			}
		}

		private void Serve(HttpListenerContext ctx)
		{
			try
			{
				string path = ctx.Request.Url.AbsolutePath;
				if (ctx.Request.HttpMethod == "GET" && path.StartsWith("/img/"))
				{
					Write(ctx, 200, "image/png", Png);
					return;
				}
				if (ctx.Request.HttpMethod == "GET" && path.StartsWith("/page/"))
				{
					Write(ctx, 200, "text/html; charset=utf-8", Encoding.UTF8.GetBytes("<html><body>" + WebUtility.HtmlEncode(path.Substring(6)) + "</body></html>"));
					return;
				}
				string body;
				using (StreamReader reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
				{
					body = reader.ReadToEnd();
				}
				string contentType = ctx.Request.ContentType ?? string.Empty;
				Dictionary<string, string> form = contentType.StartsWith("multipart/form-data") ? ParseMultipart(body, contentType) : ParseForm(body);
				foreach (string key in ctx.Request.QueryString.AllKeys)
				{
					if (key != null && !form.ContainsKey(key))
					{
						form[key] = ctx.Request.QueryString[key];
					}
				}
				string reply = Handle(path, form);
				if (reply == null)
				{
					Write(ctx, 404, "text/plain", Encoding.UTF8.GetBytes("no such path: " + path));
					return;
				}
				Write(ctx, 200, "application/json; charset=utf-8", Encoding.UTF8.GetBytes(reply));
			}
			catch (Exception e)
			{
				try
				{
					ctx.Response.Headers["STATUS"] = "500";
					Write(ctx, 500, "text/plain", Encoding.UTF8.GetBytes(e.ToString()));
				}
				catch (Exception)
				{
				}
			}
		}

		/// <summary>
		/// Answers one API call with the envelope the client parses; null when the path is not an API path.
		/// Usable without HTTP (tests).
		/// </summary>
		public string Handle(string path, Dictionary<string, string> form)
		{
			if (!path.StartsWith("/api"))
			{
				return null;
			}
			string apiPath = path.Substring(4).TrimEnd('/');
			Func<Call, JToken> handler;
			if (!routes.TryGetValue(apiPath, out handler))
			{
				return null;
			}
			Call call = new Call { Server = this, Path = apiPath, Form = form };
			JObject envelope = new JObject();
			lock (gate)
			{
				try
				{
					JToken data = handler(call);
					if (data == null)
					{
						data = new JObject();
					}
					if (data is JObject obj && !call.BareData && obj["errorCode"] == null)
					{
						obj["errorCode"] = 0;
					}
					envelope["result"] = "1";
					envelope["data"] = data;
				}
				catch (ApiError e)
				{
					envelope["result"] = "1";
					envelope["data"] = new JObject { ["errorCode"] = e.Code, ["errorMessage"] = e.Message };
				}
				catch (SessionError)
				{
					envelope["result"] = "4";
					envelope["data"] = new JObject();
				}
			}
			return envelope.ToString(Formatting.None);
		}

		private static Dictionary<string, string> ParseForm(string body)
		{
			Dictionary<string, string> form = new Dictionary<string, string>();
			foreach (string pair in body.Split('&'))
			{
				if (pair.Length == 0)
				{
					continue;
				}
				int eq = pair.IndexOf('=');
				string key = eq < 0 ? pair : pair.Substring(0, eq);
				string value = eq < 0 ? string.Empty : pair.Substring(eq + 1);
				form[Decode(key)] = Decode(value);
			}
			return form;
		}

		/// <summary>
		/// The same fields sent as multipart/form-data (text parts only).
		/// </summary>
		private static Dictionary<string, string> ParseMultipart(string body, string contentType)
		{
			Dictionary<string, string> form = new Dictionary<string, string>();
			int b = contentType.IndexOf("boundary=", StringComparison.Ordinal);
			if (b < 0)
			{
				return form;
			}
			string boundary = "--" + contentType.Substring(b + 9).Trim('"', ' ');
			foreach (string part in body.Split(new[] { boundary }, StringSplitOptions.None))
			{
				int headerEnd = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
				if (headerEnd < 0)
				{
					continue;
				}
				string headers = part.Substring(0, headerEnd);
				int n = headers.IndexOf("name=\"", StringComparison.Ordinal);
				if (n < 0)
				{
					continue;
				}
				int end = headers.IndexOf('"', n + 6);
				string key = headers.Substring(n + 6, end - n - 6);
				string value = part.Substring(headerEnd + 4);
				if (value.EndsWith("\r\n"))
				{
					value = value.Substring(0, value.Length - 2);
				}
				form[key] = value;
			}
			return form;
		}

		private static string Decode(string s)
		{
			return Uri.UnescapeDataString(s.Replace('+', ' '));
		}

		private static void Write(HttpListenerContext ctx, int status, string type, byte[] bytes)
		{
			ctx.Response.StatusCode = status;
			ctx.Response.ContentType = type;
			ctx.Response.ContentLength64 = bytes.Length;
			ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
			ctx.Response.OutputStream.Close();
		}

		// A 1x1 PNG for the banner images the client downloads (config images / adHoc).
		private static readonly byte[] Png = Convert.FromBase64String(
			"iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg==");
	}
}
