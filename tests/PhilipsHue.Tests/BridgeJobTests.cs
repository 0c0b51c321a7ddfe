/*
 * Checks the bridge module's jobs end to end against a local HueBridgeServer: pairing and the
 * hue.cache entry it leaves, refusal without a licence or the link button, REPAIR, and DEBUG
 * tracing. Each test builds a Rig, drives signals with Set, and then reads outputs, the server's
 * request list and the shared console log written since a Mark.
 */
using System.IO;
using System.Linq;
using System.Threading;
using Crestron.SimplSharp;
using pelvaVia;
using Xunit;

namespace PhilipsHue.Tests
{
	public class BridgeJobTests
	{
		private static string CachedKey(string address)
		{
			string file = Path.Combine(InitialParametersClass.ProgramDirectory, "hue.cache");
			string line = File.Exists(file) ? File.ReadAllLines(file).FirstOrDefault(l => l.StartsWith(address + "=")) : null;
			return line == null ? null : line.Substring(address.Length + 1);
		}

		[Fact]
		public void B1_Initialise_pairs_loads_and_registers_in_trial()
		{
			int mark = Rig.Log.Mark;
			Rig rig = Rig.Start("desk=light:Desk lamp");
			// Rig.Start's key is not a valid offline key, so the licence check logs it, yet
			// registration still goes ahead.
			Assert.Contains("Invalid offline key entered for MAC Address", Rig.Log.Since(mark));
			Assert.Equal("1", rig.Get("bridge", "ISREGISTERED"));
			Assert.Equal(rig.Address, rig.Get("bridge", "BRIDGEID$"));
			Assert.Equal("1", rig.Get("desk", "ISREGISTERED"));
			Assert.Single(rig.Requests, r => r.StartsWith("POST /api"));
			Assert.NotNull(CachedKey(rig.Address));

			// INITIALISE again: the earlier event stream is closed, one listens.
			rig.Set("bridge", "INITIALISE", "0");
			// Setting 0 before 1 gives INITIALISE a new press; afterwards the light's event must
			// still arrive and the server must count one listener, not two.
			rig.Set("bridge", "INITIALISE", "1");
			rig.Put("light", "light-desk-lamp", "{\"on\":{\"on\":true}}");
			rig.WaitFor("desk", "ISON", "1");
			// The pause gives a closed stream time to drop before the listener count is read.
			Thread.Sleep(500);
			Assert.Equal(1, rig.Bridge.Listeners);

			// A second program at the same address takes the app key from hue.cache.
			Rig again = new Rig { Bridge = rig.Bridge, Address = rig.Address };
			// The new program shares the server, so its requests also land in rig.Requests; the
			// single POST /api checked below shows it paired from the cached key without creating
			// a user.
			ExampleProgram.Place(again.Program, rig.Address, "WRONG-KEY", false, new string[0]);
			again.Set("bridge", "INITIALISE", "1");
			Assert.Equal("1", again.Get("bridge", "ISREGISTERED"));
			Assert.Single(rig.Requests, r => r.StartsWith("POST /api"));
		}

		[Fact]
		public void B1_Initialise_without_licence_or_link_button_does_not_register()
		{
			// The trial is process-wide, so one left by an earlier test is stopped first; the
			// first rig has the link button pressed, but the inactive licence stops INITIALISE
			// before any request.
			LicenceManager.GetInstance().StopTrial();
			int mark = Rig.Log.Mark;
			Rig unlicensed = Rig.Start("", true, false);
			Assert.Equal("0", unlicensed.Get("bridge", "ISREGISTERED"));
			Assert.Contains("Licence is not active (state NoContact, trial False)", Rig.Log.Since(mark));
			Assert.Empty(unlicensed.Requests);

			// This key starts a trial, so the bridge is reached, but with the link button not
			// pressed CreateUser fails with code 101 and no key is cached.
			Rig unpaired = Rig.Start("WRONG-KEY", false, false);
			Assert.Equal("0", unpaired.Get("bridge", "ISREGISTERED"));
			Assert.Contains("CreateUser failed (101): link button not pressed", Rig.Log.Since(mark));
			Assert.Null(CachedKey(unpaired.Address));
		}

		[Fact]
		public void B2_Repair_forgets_the_key_and_pairs_again()
		{
			Rig rig = Rig.Start("desk=light:Desk lamp");
			string first = CachedKey(rig.Address);
			// REPAIR drops the cached key and creates a user again, so a second POST /api appears
			// and the cached key changes.
			rig.Set("bridge", "REPAIR", "1");
			Assert.Equal(2, rig.Requests.Count(r => r.StartsWith("POST /api")));
			Assert.NotEqual(first, CachedKey(rig.Address));
			Assert.Equal("1", rig.Get("bridge", "ISREGISTERED"));
			Assert.Equal(rig.Address, rig.Get("bridge", "BRIDGEID$"));

			// The event stream runs again with the new key.
			rig.Put("light", "light-desk-lamp", "{\"on\":{\"on\":true}}");
			rig.WaitFor("desk", "ISON", "1");
		}

		[Fact]
		public void B3_Debug_turns_the_request_and_event_tracing_on_and_off()
		{
			int mark = Rig.Log.Mark;
			// Debug is on from placement, so the GETs made during initialisation are already
			// traced.
			Rig rig = Rig.Start("WRONG-KEY", true, true, "desk=light:Desk lamp");
			Assert.Contains("ProcessGetRequest: Sending... https://" + rig.Address, Rig.Log.Since(mark));

			rig.Set("bridge", "DEBUG", "0");
			mark = Rig.Log.Mark;
			rig.Set("desk", "SETON", "1");
			rig.WaitFor("desk", "ISON", "1");
			Assert.DoesNotContain("Sending", Rig.Log.Since(mark));

			rig.Set("bridge", "DEBUG", "1");
			rig.Set("desk", "SETOFF", "1");
			// Waiting for the turned-off log first makes sure the PUT has been made and traced
			// before the log is searched.
			Rig.Log.WaitFor(mark, "Light light-desk-lamp turned off");
			Assert.Contains("ProcessPutRequest: Sending to https://" + rig.Address + "/clip/v2/resource/light/light-desk-lamp with {\"on\":{\"on\":false}}", Rig.Log.Since(mark));
		}
	}
}
