// Stand-in for the Philips Hue bridge (a device): answers what the library asks of CLIP v2 over HTTPS on 127.0.0.1,
// from plain CLIP v2 JSON (bridge.json). Pairing needs the link button (--link); PUTs change the resources and
// each one makes an event on the event stream.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json.Linq;

namespace HueBridge
{
	public sealed class HueBridgeServer
	{
		private static readonly string KeysFile = Path.Combine(Path.GetTempPath(), "hue-bridge-stand-in.keys");
		private readonly Dictionary<string, List<JObject>> resources = new Dictionary<string, List<JObject>>();
		private readonly HashSet<string> keys = new HashSet<string>();
		private readonly Channel<string> events = Channel.CreateUnbounded<string>();
		private readonly object gate = new object();
		private WebApplication app;

		/// <summary>Whether the link button is pressed, so that pairing succeeds.</summary>
		public bool LinkPressed;

		public int Port { get; private set; }

		/// <summary>How many event stream requests are waiting for an event.</summary>
		public int Listeners;

		/// <summary>Each request answered: method, path, body and code.</summary>
		public Action<string> Log = Console.WriteLine;

		public static async Task<HueBridgeServer> StartAsync(int port, bool link, string dataFile)
		{
			HueBridgeServer bridge = new HueBridgeServer { LinkPressed = link };
			foreach (KeyValuePair<string, JToken> type in JObject.Parse(File.ReadAllText(dataFile ?? Path.Combine(AppContext.BaseDirectory, "bridge.json"))))
			{
				bridge.resources[type.Key] = type.Value.Children<JObject>().ToList();
			}
			if (File.Exists(KeysFile))
			{
				bridge.keys.UnionWith(File.ReadAllLines(KeysFile));
			}
			bridge.app = await ServeAsync(port, bridge.Answer);
			string address = bridge.app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
			bridge.Port = new Uri(address).Port;
			return bridge;
		}

		/// <summary>An HTTPS server on 127.0.0.1 with a self-signed certificate that gives each request to answer, started.</summary>
		public static async Task<WebApplication> ServeAsync(int port, RequestDelegate answer)
		{
			WebApplication app;
			using (ECDsa key = ECDsa.Create())
			{
				CertificateRequest request = new CertificateRequest("CN=127.0.0.1", key, HashAlgorithmName.SHA256);
				X509Certificate2 made = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(1));
				X509Certificate2 certificate = X509CertificateLoader.LoadPkcs12(made.Export(X509ContentType.Pfx), null);
				WebApplicationBuilder builder = WebApplication.CreateSlimBuilder();
				builder.Logging.ClearProviders();
				builder.WebHost.ConfigureKestrel(options => options.Listen(IPAddress.Loopback, port, listen => listen.UseHttps(certificate)));
				app = builder.Build();
			}
			app.Run(answer);
			await app.StartAsync();
			return app;
		}

		/// <summary>Runs until the process is told to stop (Ctrl+C, SIGTERM).</summary>
		public Task WaitForShutdownAsync()
		{
			return this.app.WaitForShutdownAsync();
		}

		/// <summary>A resource as it is now, or null; changing it changes the bridge without an event, as a missed event would.</summary>
		public JObject Resource(string type, string id)
		{
			lock (this.gate)
			{
				return this.Find(type, id);
			}
		}

		/// <summary>
		/// Changes a resource as a PUT does and puts one event on the stream; null when it is taken, else the error's code and text.
		/// </summary>
		public Tuple<int, string> Put(string type, string id, JObject body)
		{
			lock (this.gate)
			{
				JObject resource = this.Find(type, id);
				if (resource == null)
				{
					return Tuple.Create(404, "Not Found");
				}
				string refused = Refused(type, body);
				if (refused != null)
				{
					return Tuple.Create(400, refused);
				}
				JArray items = new JArray();
				foreach (JProperty change in body.Properties())
				{
					JObject item = new JObject { ["id"] = id, ["type"] = type };
					if (change.Name == "recall")
					{
						string action = (string)change.Value["action"];
						if (type == "smart_scene")
						{
							resource["state"] = action == "activate" ? "active" : "inactive";
							continue;
						}
						resource["status"] = new JObject { ["active"] = action == "active" ? "static" : action };
						item["status"] = resource["status"].DeepClone();
					}
					else if (change.Name == "dynamics")
					{
						// Dynamics, such as a transition duration, are dropped here and add no
						// event item, whereas the Hue bridge applies them to the change.
						continue;
					}
					else
					{
						resource.Merge(new JObject { [change.Name] = change.Value.DeepClone() });
						item[change.Name] = resource[change.Name].DeepClone();
						if (change.Name == "color" && resource["color_temperature"] != null)
						{
							item["color_temperature"] = resource["color_temperature"].DeepClone();
						}
					}
					items.Add(item);
				}
				if (items.Count > 0)
				{
					JObject container = new JObject { ["creationtime"] = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ"), ["id"] = Guid.NewGuid().ToString(), ["type"] = "update", ["data"] = items };
					this.events.Writer.TryWrite(new JArray(container).ToString(Newtonsoft.Json.Formatting.None));
				}
				return null;
			}
		}

		private static string Refused(string type, JObject body)
		{
			string action = (string)body.SelectToken("recall.action");
			string[] actions = type == "smart_scene" ? new[] { "activate", "deactivate" } : new[] { "active", "dynamic_palette", "static" };
			if (body["recall"] != null && !actions.Contains(action))
			{
				return "invalid value, " + action + ", for parameter, action";
			}
			if (OutOf(body.SelectToken("dimming.brightness"), 0, 100) || OutOf(body.SelectToken("color_temperature.mirek"), 153, 500)
				|| OutOf(body.SelectToken("color.xy.x"), 0, 1) || OutOf(body.SelectToken("color.xy.y"), 0, 1))
			{
				return "invalid value, out of range";
			}
			return null;
		}

		private static bool OutOf(JToken value, double low, double high)
		{
			return value != null && ((double)value < low || (double)value > high);
		}

		private JObject Find(string type, string id)
		{
			List<JObject> list;
			return this.resources.TryGetValue(type, out list) ? list.FirstOrDefault(r => (string)r["id"] == id) : null;
		}

		private async Task Answer(HttpContext context)
		{
			string body = await new StreamReader(context.Request.Body).ReadToEndAsync();
			string[] path = context.Request.Path.Value.Trim('/').Split('/');
			int code = 200;
			string answer;
			bool known;
			lock (this.gate)
			{
				known = this.keys.Contains(context.Request.Headers["hue-application-key"].ToString());
			}
			if (context.Request.Method == "POST" && path.Length == 1 && path[0] == "api")
			{
				answer = this.Pair();
			}
			else if (!known)
			{
				code = 403;
				answer = Errors("unauthorized user");
			}
			else if (context.Request.Method == "GET" && string.Join("/", path) == "eventstream/clip/v2")
			{
				Interlocked.Increment(ref this.Listeners);
				try
				{
					// Each GET on the event stream takes one queued message and ends the response
					// as plain JSON, whereas the Hue bridge keeps the connection open and sends
					// server-sent events. With several listeners, each message reaches only one of
					// them, while the bridge sends every event to all of them.
					answer = await this.events.Reader.ReadAsync(context.RequestAborted);
				}
				catch (OperationCanceledException)
				{
					return;
				}
				finally
				{
					Interlocked.Decrement(ref this.Listeners);
				}
			}
			else if (path.Length >= 4 && path.Length <= 5 && path[0] == "clip" && path[1] == "v2" && path[2] == "resource")
			{
				answer = this.Resources(context.Request.Method, path[3], path.Length == 5 ? path[4] : null, body, out code);
			}
			else
			{
				code = 404;
				answer = Errors("resource not found");
			}
			this.Log(string.Format("{0} {1} {2} -> {3}", context.Request.Method, context.Request.Path, body, code));
			context.Response.StatusCode = code;
			context.Response.ContentType = "application/json";
			await context.Response.WriteAsync(answer);
		}

		private string Pair()
		{
			if (!this.LinkPressed)
			{
				return "[{\"error\":{\"type\":101,\"address\":\"\",\"description\":\"link button not pressed\"}}]";
			}
			string key = Guid.NewGuid().ToString("N");
			lock (this.gate)
			{
				this.keys.Add(key);
				File.AppendAllLines(KeysFile, new[] { key });
			}
			return new JArray(new JObject { ["success"] = new JObject { ["username"] = key, ["clientkey"] = Guid.NewGuid().ToString("N").ToUpper() } }).ToString();
		}

		private string Resources(string method, string type, string id, string body, out int code)
		{
			code = 200;
			if (method == "PUT" && id != null)
			{
				Tuple<int, string> refused;
				try
				{
					refused = this.Put(type, id, JObject.Parse(body));
				}
				catch (Exception e)
				{
					refused = Tuple.Create(400, "body contains invalid JSON: " + e.Message);
				}
				if (refused != null)
				{
					code = refused.Item1;
					return Errors(refused.Item2);
				}
				return new JObject { ["errors"] = new JArray(), ["data"] = new JArray(new JObject { ["rid"] = id, ["rtype"] = type }) }.ToString();
			}
			lock (this.gate)
			{
				List<JObject> list;
				if (method != "GET" || !this.resources.TryGetValue(type, out list) || (id != null && this.Find(type, id) == null))
				{
					code = 404;
					return Errors("resource not found");
				}
				return new JObject { ["errors"] = new JArray(), ["data"] = new JArray(list.Where(r => id == null || (string)r["id"] == id)) }.ToString();
			}
		}

		private static string Errors(string description)
		{
			return new JObject { ["errors"] = new JArray(new JObject { ["description"] = description }), ["data"] = new JArray() }.ToString();
		}
	}
}
