/*
 * Checks the group module against a local HueBridgeServer. A group is found by name together with
 * its scenes and smart scenes. On/off, brightness, colour temperature and colour are sent to the
 * group's grouped_light, and recalls go to its scene and smart_scene resources. Feedback is
 * awaited from the event stream or read by GETSTATE.
 */
using System.Linq;
using Xunit;

namespace PhilipsHue.Tests
{
	public class GroupJobTests
	{
		[Fact]
		public void G1_Group_is_looked_up_with_its_sorted_scenes()
		{
			// Lookup ignores case and surrounding spaces; scene names fill SELECTEDSCENENAME$ in
			// sorted order and leave later slots empty, and a group with no scenes leaves slot 1
			// empty.
			Rig rig = Rig.Start("living=group: LIVING room", "nowhere=group:Nowhere", "reading=group:Reading corner");
			Assert.Equal("1", rig.Get("living", "ISREGISTERED"));
			Assert.Equal(new[] { "Bright", "Concentrate", "Relax", "" }, Enumerable.Range(1, 4).Select(i => rig.Get("living", "SELECTEDSCENENAME$[" + i + "]")));
			Assert.Equal("Natural light", rig.Get("living", "SELECTEDSMARTSCENENAME$[1]"));
			Assert.Equal("0", rig.Get("nowhere", "ISREGISTERED"));
			Assert.Equal("1", rig.Get("reading", "ISREGISTERED"));
			Assert.Equal("", rig.Get("reading", "SELECTEDSCENENAME$[1]"));
		}

		[Fact]
		public void G2_Group_on_and_off()
		{
			Rig rig = Rig.Start("living=group:Living room");
			rig.Set("living", "ONOFF", "1");
			rig.Set("living", "ONOFF", "0");
			Assert.False((bool)rig.State("grouped_light", "grouped-living", "on.on"));
			rig.WaitFor("living", "ISOFF", "1");
			rig.Set("living", "SETON", "1");
			Assert.True((bool)rig.State("grouped_light", "grouped-living", "on.on"));
			rig.WaitFor("living", "ISON", "1");
			rig.Set("living", "SETOFF", "1");
			rig.WaitFor("living", "ISOFF", "1");
		}

		[Fact]
		public void G3_Group_brightness_colour_temperature_and_colour()
		{
			Rig rig = Rig.Start("living=group:Living room");
			// 20 tenths of a second give "duration":2000, and 13107 / 65535 × 100 = 20.0 percent.
			rig.Set("living", "FADETIME100MS#", "20");
			rig.Set("living", "BRIGHTNESS#", "13107");
			rig.Set("living", "SETBRIGHTNESS", "1");
			Assert.Equal(20.0, (double)rig.State("grouped_light", "grouped-living", "dimming.brightness"), 2);
			Assert.Contains(rig.Requests, r => r.StartsWith("PUT /clip/v2/resource/grouped_light/grouped-living") && r.Contains("\"duration\":2000"));
			rig.WaitFor("living", "BRIGHTNESSFB#", "13107");
			rig.Set("living", "SETBRIGHTNESS", "0");

			rig.Set("living", "COLOURTEMPK#", "2000");
			rig.Set("living", "SETCOLOURTEMPK", "1");
			// 1,000,000 / 2000 K = 500 mirek.
			Assert.Equal(500, (int)rig.State("grouped_light", "grouped-living", "color_temperature.mirek"));
			rig.Set("living", "SETCOLOURTEMPK", "0");

			rig.Set("living", "SATURATION#", "65535");
			rig.Set("living", "SETCOLOUR", "1");
			Assert.Equal(0.64, (double)rig.State("grouped_light", "grouped-living", "color.xy.x"), 2);
		}

		[Fact]
		public void G4_Scene_is_recalled_by_name_or_number_static_or_dynamic()
		{
			int mark = Rig.Log.Mark;
			Rig rig = Rig.Start("living=group:Living room");
			// Scene names match regardless of case and trailing spaces, and a plain recall sets
			// the scene's status to static.
			rig.Set("living", "SCENENAME$", "rELAX ");
			Assert.Equal("static", (string)rig.State("scene", "scene-relax", "status.active"));
			rig.WaitFor("living", "SCENENAMEFB$", "Relax");

			rig.Set("living", "DYNAMICSCENES", "1");
			// Slot 4 holds no scene, so nothing is sent; slot 2 is Concentrate in sorted order
			// and, with DYNAMICSCENES on, is recalled as dynamic_palette.
			rig.Set("living", "SELECTSCENE[4]", "1");
			Assert.DoesNotContain(rig.Requests, r => r.StartsWith("PUT /clip/v2/resource/scene/") && r.Contains("dynamic"));
			rig.Set("living", "SELECTSCENE[2]", "1");
			Assert.Equal("dynamic_palette", (string)rig.State("scene", "scene-concentrate", "status.active"));
			rig.WaitFor("living", "SCENENAMEFB$", "Concentrate");

			rig.Set("living", "SCENENAME$", "Party");
			// A name the group lacks is logged.
			Assert.Contains("Unable to recall scene [Party]", Rig.Log.Since(mark));
		}

		[Fact]
		public void G5_Smart_scene_is_activated_by_name_or_number()
		{
			Rig rig = Rig.Start("living=group:Living room");
			rig.Set("living", "SMARTSCENENAME$", "natural light");
			Assert.Equal("active", (string)rig.State("smart_scene", "smart-scene-natural", "state"));
			// Marking the smart scene inactive on the server shows that selecting it by number,
			// from slot 1, activates it again.
			rig.Bridge.Resource("smart_scene", "smart-scene-natural")["state"] = "inactive";
			rig.Set("living", "SELECTSMARTSCENE[1]", "1");
			Assert.Equal("active", (string)rig.State("smart_scene", "smart-scene-natural", "state"));
		}

		[Fact]
		public void G6_Group_GetState_reads_the_present_state()
		{
			Rig rig = Rig.Start("living=group:Living room");
			Assert.Equal("1", rig.Get("living", "ISON"));
			// The start value of 45874 comes from the server's brightness; 10.0 percent gives
			// 6553, so the fraction is dropped (10 × 655.35 = 6553.5).
			Assert.Equal("45874", rig.Get("living", "BRIGHTNESSFB#"));
			rig.Bridge.Resource("grouped_light", "grouped-living")["on"]["on"] = false;
			rig.Bridge.Resource("grouped_light", "grouped-living")["dimming"]["brightness"] = 10.0;
			rig.Set("living", "GETSTATE", "1");
			Assert.Equal("1", rig.Get("living", "ISOFF"));
			Assert.Equal("6553", rig.Get("living", "BRIGHTNESSFB#"));
		}
	}
}
