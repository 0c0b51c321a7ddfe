/*
 * Checks the device module for lights, grouped lights and sensors against a local HueBridgeServer:
 * lookup by name when the bridge initialises, commands sent as CLIP v2 PUTs, and feedback that
 * comes back through the event stream or GETSTATE. Commands are checked in the server's resource
 * state right after Set. Feedback is awaited with WaitFor or Rig.Eventually. Module strings take
 * the form "instance=type:name".
 */
using System.Linq;
using Xunit;

namespace PhilipsHue.Tests
{
	public class DeviceJobTests
	{
		[Fact]
		public void D1_Device_is_looked_up_by_name_on_the_bridge()
		{
			int mark = Rig.Log.Mark;
			// Names match regardless of case and surrounding spaces, so " desk LAMP " finds the
			// Desk lamp; a name the bridge lacks leaves that module unregistered and is logged.
			Rig rig = Rig.Start("desk=light: desk LAMP ", "nope=light:Nope", "room=groupedlight:living room", "hall=sensor:HALL sensor");
			Assert.Equal("1", rig.Get("desk", "ISREGISTERED"));
			Assert.Equal("0", rig.Get("nope", "ISREGISTERED"));
			Assert.Contains("Unable to refresh light [Nope] info - it isn't defined on the bridge", Rig.Log.Since(mark));
			Assert.Equal("1", rig.Get("room", "ISREGISTERED"));
			Assert.Equal("1", rig.Get("hall", "ISREGISTERED"));
		}

		[Fact]
		public void D2_On_and_off_reach_the_bridge_and_follow_its_events()
		{
			Rig rig = Rig.Start("desk=light:Desk lamp", "room=groupedlight:Living room");
			rig.Set("desk", "ONOFF", "1");
			// The server state is read right after Set, so the PUT is expected to be done by then,
			// while ISON has to wait for the event.
			Assert.True((bool)rig.State("light", "light-desk-lamp", "on.on"));
			rig.WaitFor("desk", "ISON", "1");
			rig.Set("desk", "ONOFF", "0");
			Assert.False((bool)rig.State("light", "light-desk-lamp", "on.on"));
			rig.WaitFor("desk", "ISOFF", "1");
			rig.Set("desk", "SETON", "1");
			rig.WaitFor("desk", "ISON", "1");
			rig.Set("desk", "SETOFF", "1");
			rig.WaitFor("desk", "ISOFF", "1");

			// Switched by something else.
			rig.Put("light", "light-desk-lamp", "{\"on\":{\"on\":true}}");
			rig.WaitFor("desk", "ISON", "1");

			// A grouped light (DEVICETYPE 1) switches the room's grouped light.
			rig.Set("room", "SETOFF", "1");
			// The room module's command goes to the grouped_light resource grouped-living.
			Assert.False((bool)rig.State("grouped_light", "grouped-living", "on.on"));
			rig.WaitFor("room", "ISOFF", "1");
		}

		[Fact]
		public void D3_Brightness_is_sent_with_the_fade_time_and_while_held()
		{
			Rig rig = Rig.Start("desk=light:Desk lamp");
			// FADETIME100MS# counts tenths of a second: 5 gives a dynamics duration of 500 ms.
			rig.Set("desk", "FADETIME100MS#", "5");
			// BRIGHTNESS# runs from 0 to 65535 and is sent as a percentage: 32768 / 65535 × 100 ≈
			// 50.0.
			rig.Set("desk", "BRIGHTNESS#", "32768");
			rig.Set("desk", "SETBRIGHTNESS", "1");
			Assert.Contains(rig.Requests, r => r.StartsWith("PUT /clip/v2/resource/light/light-desk-lamp") && r.Contains("\"dynamics\":{\"duration\":500}"));
			Assert.Equal(50.0, (double)rig.State("light", "light-desk-lamp", "dimming.brightness"), 2);
			rig.WaitFor("desk", "BRIGHTNESSFB#", "32768");

			// While SETBRIGHTNESS is held, each new BRIGHTNESS# is sent at once: 65535 gives
			// 100.0.
			rig.Set("desk", "BRIGHTNESS#", "65535");
			Assert.Equal(100.0, (double)rig.State("light", "light-desk-lamp", "dimming.brightness"));
			rig.WaitFor("desk", "BRIGHTNESSFB#", "65535");

			// Once SETBRIGHTNESS is released, a new level is not sent and the bridge stays at
			// 100.0.
			rig.Set("desk", "SETBRIGHTNESS", "0");
			rig.Set("desk", "BRIGHTNESS#", "0");
			Assert.Equal(100.0, (double)rig.State("light", "light-desk-lamp", "dimming.brightness"));
		}

		[Fact]
		public void D4_Colour_temperature_is_sent_as_mirek_with_brightness()
		{
			Rig rig = Rig.Start("desk=light:Desk lamp");
			rig.Set("desk", "BRIGHTNESS#", "65535");
			// Kelvin is sent as mirek = 1,000,000 / K: 4000 K gives 250, and 5000 K below gives
			// 200.
			rig.Set("desk", "COLOURTEMPK#", "4000");
			rig.Set("desk", "SETCOLOURTEMPK", "1");
			Assert.Equal(250, (int)rig.State("light", "light-desk-lamp", "color_temperature.mirek"));
			rig.WaitFor("desk", "COLOURTEMPKFB#", "4000");
			rig.Set("desk", "COLOURTEMPK#", "5000");
			Assert.Equal(200, (int)rig.State("light", "light-desk-lamp", "color_temperature.mirek"));
			rig.WaitFor("desk", "COLOURTEMPKFB#", "5000");
		}

		[Fact]
		public void D5_Colour_is_sent_as_xy_and_comes_back_as_hue_and_saturation()
		{
			Rig rig = Rig.Start("desk=light:Desk lamp");
			rig.Set("desk", "BRIGHTNESS#", "65535");
			rig.Set("desk", "SATURATION#", "65535");
			// HUE# is left unset, so with full saturation and brightness the colour is red, sent
			// as CIE xy near (0.64, 0.33).
			rig.Set("desk", "SETCOLOUR", "1");
			Assert.Equal(0.64, (double)rig.State("light", "light-desk-lamp", "color.xy.x"), 2);
			Assert.Equal(0.33, (double)rig.State("light", "light-desk-lamp", "color.xy.y"), 2);
			// The xy from the event comes back as HUEFB# and SATURATIONFB# on the 0 to 65535
			// scale, so red has a small hue and a high saturation.
			Rig.Eventually(() => int.Parse(rig.Get("desk", "HUEFB#")) < 3000 && int.Parse(rig.Get("desk", "SATURATIONFB#")) > 50000, "HUEFB# and SATURATIONFB# follow to red");
			// COLOURTEMPKFB# follows as well: 2732 is 1,000,000 / 366 truncated, the kelvin for
			// 366 mirek.
			Assert.Equal("2732", rig.Get("desk", "COLOURTEMPKFB#"));

			// 43690 / 65535 × 360 = 240°, which is blue, and its xy has a y well below 0.1.
			rig.Set("desk", "HUE#", "43690");
			Assert.True((double)rig.State("light", "light-desk-lamp", "color.xy.y") < 0.1);
			Rig.Eventually(() => int.Parse(rig.Get("desk", "HUEFB#")) > 32768, "HUEFB# follows to blue");
		}

		[Fact]
		public void D6_GetState_reads_the_present_state_of_a_light_and_a_grouped_light()
		{
			Rig rig = Rig.Start("desk=light:Desk lamp", "room=groupedlight:Living room");
			// Start already reads the present state, so the lamp shows off and the room shows on
			// before any command.
			Assert.Equal("1", rig.Get("desk", "ISOFF"));
			Assert.Equal("1", rig.Get("room", "ISON"));
			// The resources are changed on the server directly, and the assertions follow GETSTATE
			// without waiting, so GETSTATE is expected to read them before Set returns.
			rig.Bridge.Resource("light", "light-desk-lamp").Merge(Newtonsoft.Json.Linq.JObject.Parse(
				"{\"on\":{\"on\":true},\"dimming\":{\"brightness\":100.0},\"color_temperature\":{\"mirek\":200},\"color\":{\"xy\":{\"x\":0.64,\"y\":0.33}}}"));
			rig.Bridge.Resource("grouped_light", "grouped-living")["on"]["on"] = false;
			rig.Set("desk", "GETSTATE", "1");
			rig.Set("room", "GETSTATE", "1");
			Assert.Equal("1", rig.Get("desk", "ISON"));
			// Percentages come back on the 0 to 65535 scale (100.0 gives 65535), and mirek 200
			// gives 5000 K.
			Assert.Equal("65535", rig.Get("desk", "BRIGHTNESSFB#"));
			Assert.Equal("5000", rig.Get("desk", "COLOURTEMPKFB#"));
			Assert.True(int.Parse(rig.Get("desk", "HUEFB#")) < 3000);
			Assert.True(int.Parse(rig.Get("desk", "SATURATIONFB#")) > 50000);
			Assert.Equal("1", rig.Get("room", "ISOFF"));
		}

		[Fact]
		public void D7_Sensor_is_enabled_and_disabled()
		{
			// Before the bridge is initialised the sensor has no id, and nothing is sent.
			Rig idle = Rig.Start(null, true, false, "hall=sensor:Hall sensor");
			int mark = Rig.Log.Mark;
			idle.Set("hall", "SETENABLED", "1");
			Assert.DoesNotContain("Exception", Rig.Log.Since(mark));
			Assert.Empty(idle.Requests);

			Rig rig = Rig.Start("hall=sensor:Hall sensor");
			Assert.Equal("1", rig.Get("hall", "ISENABLED"));
			// ENABLEDDISABLED set to 1 and then 0 leaves the motion resource disabled.
			rig.Set("hall", "ENABLEDDISABLED", "1");
			rig.Set("hall", "ENABLEDDISABLED", "0");
			Assert.False((bool)rig.State("motion", "motion-hall", "enabled"));
			rig.WaitFor("hall", "ISDISABLED", "1");
			rig.Set("hall", "SETENABLED", "1");
			Assert.True((bool)rig.State("motion", "motion-hall", "enabled"));
			rig.WaitFor("hall", "ISENABLED", "1");
			rig.Set("hall", "SETDISABLED", "1");
			rig.WaitFor("hall", "ISDISABLED", "1");
		}

		[Fact]
		public void D8_Sensor_readings_come_from_the_event_stream()
		{
			Rig rig = Rig.Start("hall=sensor:Hall sensor", "door=sensor:Back door");
			rig.Put("motion", "motion-hall", "{\"motion\":{\"motion\":true}}");
			// Motion gives a pulse, so Changes is searched for both 1 and 0 rather than reading
			// the present value.
			Rig.Eventually(() => rig.Changes.Contains("hall MOTIONDETECTED=1") && rig.Changes.Contains("hall MOTIONDETECTED=0"), "MOTIONDETECTED pulses");
			rig.Put("light_level", "light-level-hall", "{\"light\":{\"light_level\":25000}}");
			rig.WaitFor("hall", "LIGHTLEVEL#", "25000");
			rig.Put("temperature", "temperature-hall", "{\"temperature\":{\"temperature\":18.4}}");
			// 18.4 °C shows as 18.
			rig.WaitFor("hall", "SENSORTEMP#", "18");
			rig.Put("device_power", "power-hall", "{\"power_state\":{\"battery_level\":12}}");
			rig.WaitFor("hall", "BATTERYLEVEL#", "12");
			// The contact states no_contact and contact drive NOCONTACT and HASCONTACT.
			rig.Put("contact", "contact-back-door", "{\"contact_report\":{\"state\":\"no_contact\"}}");
			rig.WaitFor("door", "NOCONTACT", "1");
			rig.Put("contact", "contact-back-door", "{\"contact_report\":{\"state\":\"contact\"}}");
			rig.WaitFor("door", "HASCONTACT", "1");
		}

		[Fact]
		public void D9_GetState_reads_every_reading_of_a_sensor()
		{
			Rig rig = Rig.Start("hall=sensor:Hall sensor", "door=sensor:Back door");
			Assert.Equal("1", rig.Get("door", "HASCONTACT"));
			rig.Bridge.Resource("motion", "motion-hall")["enabled"] = false;
			rig.Bridge.Resource("light_level", "light-level-hall")["light"]["light_level"] = 300;
			rig.Bridge.Resource("temperature", "temperature-hall")["temperature"]["temperature"] = 25.0;
			rig.Bridge.Resource("device_power", "power-hall")["power_state"]["battery_level"] = 50;
			rig.Bridge.Resource("contact", "contact-back-door")["contact_report"]["state"] = "no_contact";
			// One GETSTATE per module reads every reading: enabled, light level, temperature and
			// battery for the hall, and the contact state for the door.
			rig.Set("hall", "GETSTATE", "1");
			rig.Set("door", "GETSTATE", "1");
			Assert.Equal("1", rig.Get("hall", "ISDISABLED"));
			Assert.Equal("300", rig.Get("hall", "LIGHTLEVEL#"));
			Assert.Equal("25", rig.Get("hall", "SENSORTEMP#"));
			Assert.Equal("50", rig.Get("hall", "BATTERYLEVEL#"));
			Assert.Equal("1", rig.Get("door", "NOCONTACT"));
		}
	}
}
