/*
 * Unit tests of the parts beneath the modules: event stream parsing for each resource type,
 * response error parsing, HueHttpsClient against failing, silent and busy servers, request body
 * scaling and clamping, colour conversion, the licence monitor's trial, and the hue.cache reader.
 * Most call the classes directly. The client tests use a Rig's server and read the bodies it
 * logged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Crestron.SimplSharp;
using HueBridge;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using pelvaVia;
using Xunit;

namespace PhilipsHue.Tests
{
	public class RuleTests
	{
		[Theory]
		[InlineData("light", "\"on\":{\"on\":true}", "LightOn", "")]
		[InlineData("light", "\"on\":{\"on\":false}", "LightOff", "")]
		[InlineData("light", "\"dimming\":{\"brightness\":50.0}", "LightBrightness", "50")]
		[InlineData("light", "\"color_temperature\":{\"mirek\":250}", "LightTemp", "250")]
		[InlineData("light", "\"color\":{\"xy\":{\"x\":0.64,\"y\":0.33}},\"color_temperature\":{\"mirek\":366}", "LightColour", "366 0.64 0.33")]
		[InlineData("grouped_light", "\"on\":{\"on\":true}", "GroupOn", "")]
		[InlineData("grouped_light", "\"dimming\":{\"brightness\":20.0}", "GroupBrightness", "20")]
		[InlineData("motion", "\"motion\":{\"motion\":true}", "MotionDetected", "")]
		[InlineData("motion", "\"enabled\":false", "SensorDisabled", "")]
		[InlineData("motion", "\"motion\":{\"motion\":false}", null, null)]
		[InlineData("light_level", "\"light\":{\"light_level\":300}", "LightLevel", "300")]
		[InlineData("temperature", "\"temperature\":{\"temperature\":18.5}", "Temperature", "18.5")]
		[InlineData("scene", "\"status\":{\"active\":\"dynamic_palette\"}", "SceneSet", "")]
		[InlineData("scene", "\"status\":{\"active\":\"inactive\"}", null, null)]
		[InlineData("device_power", "\"power_state\":{\"battery_level\":12}", "DevicePower", "12")]
		[InlineData("contact", "\"contact_report\":{\"state\":\"contact\"}", "Contact", "")]
		[InlineData("contact", "\"contact_report\":{\"state\":\"no_contact\"}", "NoContact", "")]
		[InlineData("button", "\"button\":{\"last_event\":\"short_release\"}", null, null)]
		[InlineData("zigbee_connectivity", "\"status\":\"connected\"", null, null)]
		public void EventStreamParser_reads_each_event_type(string type, string item, string kind, string values)
		{
			int mark = Rig.Log.Mark;
			// One update event with one data item of the given type; a null kind means the item
			// must yield no event.
			string json = "[{\"creationtime\":\"2026-12-10T10:00:00Z\",\"id\":\"e1\",\"type\":\"update\",\"data\":[{\"id\":\"r1\",\"type\":\"" + type + "\"," + item + "}]}]";
			BridgeDeviceInfo[] events = EventStreamParser.ParseEventStream(json, true).ToArray();
			if (kind == null)
			{
				Assert.Empty(events);
				// Of the ignored items only zigbee_connectivity is logged as not provided; motion
				// false, an inactive scene and the button are dropped without a log.
				Assert.Equal(type == "zigbee_connectivity", Rig.Log.Since(mark).Contains("Event type [zigbee_connectivity] not provided for"));
				return;
			}
			Assert.Equal("r1", Assert.Single(events).GetResourceId());
			Assert.Equal("2026-12-10T10:00:00Z", events[0].GetCreationTime());
			Assert.Equal(kind, events[0].GetEventKind().ToString());
			// Values are joined in the invariant culture, so 18.5 keeps its point; null values
			// give the empty string.
			Assert.Equal(values, string.Join(" ", (events[0].GetValues() ?? new double[0]).Select(v => v.ToString(System.Globalization.CultureInfo.InvariantCulture))));
		}

		[Fact]
		public void ParseResponseError_tells_success_error_and_no_content()
		{
			HueHttpsClient client = new HueHttpsClient();
			string description;
			int code;
			// The result is true for an error or for null content, and false for success; code and
			// description come from the error item.
			Assert.False(client.ParseResponseError("[{\"success\":{\"username\":\"k\"}}]", out description, out code));
			Assert.True(client.ParseResponseError("[{\"error\":{\"type\":101,\"address\":\"\",\"description\":\"link button not pressed\"}}]", out description, out code));
			Assert.Equal(101, code);
			Assert.Equal("link button not pressed", description);
			Assert.True(client.ParseResponseError(null, out description, out code));
			Assert.Equal("Response error - content is null!", description);
		}

		private static HueHttpsClient Client(Rig rig)
		{
			return new HueHttpsClient { BridgeAddress = rig.Address, Controller = new HueBridgeClient() };
		}

		[Fact]
		public void Bridge_answers_403_404_and_503_are_logged_and_give_nothing()
		{
			Rig rig = Rig.Start("WRONG-KEY", true, false);
			HueHttpsClient client = Client(rig);
			// A key the server does not know gives 403; the client logs the code and body and
			// returns an empty list.
			client.SetApplicationKey("not-a-key");
			int mark = Rig.Log.Mark;
			Assert.Empty(client.GetLights());
			Assert.Contains("Response code: 403 Content string: unauthorized user", Rig.Log.Since(mark));

			string key;
			int code;
			// With the link button pressed CreateUser succeeds and the next call is answered with
			// 404 for the unknown light rather than 403, so the new key is in use.
			Assert.True(client.CreateUser(out key, out code));
			Assert.Null(client.GetLightState("no-such-light"));
			Assert.Contains("Response code: 404 Content string: resource not found", Rig.Log.Since(mark));
			Assert.False(client.SetLightOn("no-such-light", true, 0));

			// A busy bridge's web server answers 503 in plain text.
			client.BridgeAddress = BusyServer();
			Assert.Empty(client.GetLights());
			Assert.Contains("Response code: 503 Content string: Service Unavailable", Rig.Log.Since(mark));
		}

		/// <summary>An HTTPS server on 127.0.0.1 that answers every request with 503 and plain text; its address.</summary>
		private static string BusyServer()
		{
			// A 503 in plain text checks that a body that is not JSON is still logged.
			WebApplication app = HueBridgeServer.ServeAsync(0, context => { context.Response.StatusCode = 503; return context.Response.WriteAsync("Service Unavailable"); }).Result;
			return "127.0.0.1:" + new Uri(app.Urls.First()).Port;
		}

		[Fact]
		public async Task Bridge_that_does_not_answer_gives_nothing_at_the_timeout()
		{
			// The listener accepts connections but never answers, so GetLights must give up on its
			// own within 45 seconds and return an empty list.
			TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
			silent.Start();
			HueHttpsClient client = new HueHttpsClient { BridgeAddress = "127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port, Controller = new HueBridgeClient() };
			client.SetApplicationKey("any-key");
			Task<List<pelvaVia.Record>> lights = Task.Run(() => client.GetLights());
			Assert.Same(lights, await Task.WhenAny(lights, Task.Delay(TimeSpan.FromSeconds(45))));
			Assert.Empty(await lights);
			silent.Stop();
		}

		[Fact]
		public void Request_bodies_scale_clamp_and_name_the_recall_action()
		{
			Rig rig = Rig.Start("WRONG-KEY", true, false);
			HueHttpsClient client = Client(rig);
			string key;
			int code;
			client.CreateUser(out key, out code);
			// Brightness is clamped, so 70000 gives 100.0; mirek is clamped too, so 10000 K (100
			// mirek) is raised to 153 and 1000 K (1000 mirek) is lowered to 500.
			Assert.True(client.SetLightBrightness("light-desk-lamp", 70000, 0));
			Assert.True(client.SetLightColourTemperature("light-desk-lamp", 0, 10000, 0));
			Assert.True(client.SetLightColourTemperature("light-desk-lamp", 0, 1000, 0));
			// A dynamic recall sends dynamic_palette without a duration, and a static one sends
			// active with the given duration.
			Assert.True(client.RecallScene("scene-relax", 0, true));
			Assert.True(client.RecallScene("scene-relax", 400, false));
			// Each logged line is "METHOD path body -> status"; searching for a space from index 4
			// skips "PUT " and finds the space after the path.
			string[] bodies = rig.Requests.Where(r => r.StartsWith("PUT")).Select(r => r.Substring(r.IndexOf(' ', 4) + 1)).ToArray();
			Assert.Equal(new[]
			{
				"{\"on\":{\"on\":true},\"dimming\":{\"brightness\":100.0}} -> 200",
				"{\"on\":{\"on\":true},\"dimming\":{\"brightness\":0.0},\"color_temperature\":{\"mirek\":153}} -> 200",
				"{\"on\":{\"on\":true},\"dimming\":{\"brightness\":0.0},\"color_temperature\":{\"mirek\":500}} -> 200",
				"{\"recall\":{\"action\":\"dynamic_palette\"}} -> 200",
				"{\"recall\":{\"action\":\"active\",\"duration\":400}} -> 200"
			}, bodies);
		}

		[Fact]
		public void ColourConverter_converts_both_ways()
		{
			// Hue 240° at full saturation and value is blue, near xy (0.15, 0.06); the D65 white
			// point gives little saturation and full value.
			double[] blue = ColourConverter.HsvToXy(240, 1, 1);
			Assert.Equal(0.15, blue[0], 2);
			Assert.Equal(0.06, blue[1], 2);
			double[] white = ColourConverter.XyToHsv(0.3127, 0.329, 1);
			Assert.True(white[1] < 0.1, "white has little saturation");
			Assert.Equal(1.0, white[2], 2);
			double[] green = ColourConverter.XyToHsv(0.3, 0.6, 1);
			Assert.InRange(green[0], 90, 150);
			// Hue 90 lies in the 60 to 120 sector, so red falls to 1 − (90 − 60) / 60 = 0.5; for
			// (1, 0, 0.5) red is largest and the hue is 60 × (0 − 0.5) / 1 = −30, wrapped to 330.
			Assert.Equal(new double[] { 0.5, 1, 0 }, ColourConverter.HsvToRgb(90, 1, 1));
			Assert.Equal(330, ColourConverter.RgbToHsv(1, 0, 0.5)[0], 6);
		}

		[Fact]
		public void LicenceMonitor_without_key_is_not_active_and_a_wrong_key_starts_the_trial()
		{
			// The trial is held by the LicenceManager instance, so a trial left by an earlier test
			// is stopped first.
			LicenceManager.GetInstance().StopTrial();
			LicenceMonitor monitor = new LicenceMonitor("app", "PhilipsHue/LicenceTest", "salt", false, true);
			monitor.ApplyOfflineKey("");
			Assert.False(monitor.IsActive());
			Assert.False(monitor.IsInTrial());
			// A key that is not valid starts the trial, which counts as active though the state
			// stays NoContact.
			monitor.ApplyOfflineKey("0123-4567-89AB");
			Assert.True(monitor.IsInTrial());
			Assert.True(monitor.IsActive());
			Assert.Equal(LicenceStatus.NoContact, monitor.GetLicenceState());
			monitor.Dispose();
		}

		[Fact]
		public void UserCache_is_read_written_and_an_entry_removed()
		{
			string file = Path.Combine(Directory.CreateTempSubdirectory("hue-cache").FullName, "hue.cache");
			// Spaces around address and key are trimmed on reading; after the removal, saving
			// rewrites only the remaining entry as address=key.
			File.WriteAllText(file, " 127.0.0.9:1 = cached-key \n127.0.0.9:2=other\n");
			try
			{
				UserCache.SetCacheFile(file);
				HueHttpsClient client = new HueHttpsClient { BridgeAddress = "127.0.0.9:1" };
				Assert.Equal("cached-key", UserCache.GetUserName(client));
				UserCache.RemoveEntry("127.0.0.9:1");
				Assert.True(UserCache.SaveCache());
				Assert.Equal(new[] { "127.0.0.9:2=other" }, File.ReadAllLines(file));
			}
			finally
			{
				// Points the cache back at the program directory's hue.cache, which the Rig tests
				// and CachedKey read.
				UserCache.SetCacheFile(Path.Combine(InitialParametersClass.ProgramDirectory, "hue.cache"));
			}
		}
	}
}
