/*
 * Turns one event-stream JSON message from the bridge into a list of BridgeDeviceInfo records. The
 * message is deserialised twice: GetEventTypes reads only each item's type, then ParseEventStream
 * reads the same items as raw JToken and converts each into the response class for its type. It
 * then picks an event kind and numeric values from whichever sub-object is present. Both passes
 * read only the first envelope of the top-level array, and items are matched to their types by
 * position. Items that fail or carry no reportable change are skipped, so the result can be
 * shorter than the input.
 */
using System;
using System.Collections.Generic;
using Crestron.SimplSharp;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Zenvatix.SimplSharp.PhilipsHue.SPlus;
using Zenvatix.SimplSharp.PhilipsHue.Api.Responses;

namespace pelvaVia
{
    static class EventStreamParser
    {
        /// <summary>
        /// verbose is passed only to the log call for unknown types; the per-item catch below does
        /// not use it.
        /// </summary>
        public static IList<BridgeDeviceInfo> ParseEventStream(string json, bool verbose)
        {
            // The types come from a separate pass so the switch below can pick the target class
            // before each item is converted. The list is already lowercased.
            IList<string> types = EventStreamParser.GetEventTypes(json);
            IList<BridgeDeviceInfo> events = new List<BridgeDeviceInfo>();
            // Unknown members are ignored and nulls skipped, so items that carry only some fields
            // still deserialise, leaving the rest null.
            var responses = JsonConvert.DeserializeObject<IList<EventstreamResponse<JToken>>>
                    (json, new JsonSerializerSettings
                    {
                        MissingMemberHandling = MissingMemberHandling.Ignore,
                        NullValueHandling = NullValueHandling.Ignore
                    });
            // Only the first envelope is used. An empty array or a parse failure here throws out
            // of the method, because this code sits outside the per-item try.
            var response = responses[0];
            // Every record built from this message shares this envelope's creation time.
            var creationTime = response.CreationTime;
            var items = response.Data;
            for (int index = 0; index < items.Count; index++)
            {
                BridgeDeviceInfo entry = null;
                // Each item has its own try, so one bad item is logged with its text and the loop
                // moves on to the next.
                try
                {
                    // This relies on GetEventTypes having produced one type per item in the same
                    // order. If it holds fewer, this index throws and the catch below handles it.
                    var type = types[index];
                    switch (type)
                    {
                        
                        case "light":
                        {
                            // The JToken is turned back into text and parsed again into the typed
                            // class.
                            var serialised = items[index].ToString();
                            var light = JsonConvert.DeserializeObject<LightResponse>(serialised, new JsonSerializerSettings
                            {
                                MissingMemberHandling = MissingMemberHandling.Ignore,
                                NullValueHandling = NullValueHandling.Ignore
                            });
                            entry = new BridgeDeviceInfo();
                            entry.SetCreationTime(creationTime);
                            // The checks run in order: on, then dimming, then colour temperature,
                            // and only the first block present counts. An item with on=true and
                            // brightness 50 yields LightOn with no values. An item with none of
                            // these keeps its time and id but gets no event kind here.
                            entry.SetResourceId(light.Id);                            if (light.On != null)
                            {
                                if (light.On.On)
                                {
                                    entry.SetEventKind(HueEventKind.LightOn);
                                }
                                else
                                {
                                    entry.SetEventKind(HueEventKind.LightOff);
                                }
                            }                            else if (light.Dimming != null)
                            {
                                entry.SetEventKind(HueEventKind.LightBrightness);
                                // Brightness is sent as a single-element array, so 75.5 gives
                                // {75.5}.
                                entry.SetValues(new double[]{light.Dimming.Brightness});
                            }
                            else if(light.ColourTemperature != null)
                            {
                                // With a colour block present the values are mirek, x, y; for
                                // example mirek 250 with xy 0.45, 0.41 gives {250, 0.45, 0.41}.
                                // Without it the values are just {250}.
                                if(light.Colour != null)
                                {
                                    entry.SetEventKind(HueEventKind.LightColour);
                                    entry.SetValues(new double[] {light.ColourTemperature.Mirek,light.Colour.Xy.X,light.Colour.Xy.Y});
                                }
                                else
                                {
                                    entry.SetEventKind(HueEventKind.LightTemp);
                                    entry.SetValues(new double[]{light.ColourTemperature.Mirek});
                                }
                            }
                            break;
                        }

                        case "grouped_light":
                        {
                            var serialised = items[index].ToString();
                            var group = JsonConvert.DeserializeObject<GroupResponse>(serialised, new JsonSerializerSettings
                            {
                                MissingMemberHandling = MissingMemberHandling.Ignore,
                                NullValueHandling = NullValueHandling.Ignore
                            });
                            entry = new BridgeDeviceInfo();
                            entry.SetCreationTime(creationTime);
                            // Same precedence as lights, with the on state checked before dimming;
                            // grouped lights have no colour handling.
                            entry.SetResourceId(group.Id);                            if (group.On != null)
                            {
                                if (group.On.On)
                                {
                                    entry.SetEventKind(HueEventKind.GroupOn);
                                }
                                else
                                {
                                    entry.SetEventKind(HueEventKind.GroupOff);
                                }
                            }                            else if (group.Dimming != null)
                            {
                                entry.SetEventKind(HueEventKind.GroupBrightness);
                                entry.SetValues(new double[]{group.Dimming.Brightness});
                            }
                            break;
                        }

                        case "motion":
                        {
                            var serialised = items[index].ToString();
                            var motion = JsonConvert.DeserializeObject<MotionResponse>(serialised, new JsonSerializerSettings
                            {
                                MissingMemberHandling = MissingMemberHandling.Ignore,
                                NullValueHandling = NullValueHandling.Ignore
                            });
                            entry = new BridgeDeviceInfo();
                            entry.SetCreationTime(creationTime);
                            entry.SetResourceId(motion.Id);
                            // A motion block with motion=false produces no record, so only
                            // detection is reported. Without a motion block, the item is read as a
                            // change to the sensor's enabled flag.
                            if (motion.Motion != null)
                            {
                                if (motion.Motion.Motion)
                                {
                                    entry.SetEventKind(HueEventKind.MotionDetected);
                                }
                                else
                                {
                                    // Setting entry back to null discards the record built above.
                                    entry = null;
                                }
                            }
                            else
                            {
                                if (motion.Enabled)
                                {
                                    entry.SetEventKind(HueEventKind.SensorEnabled);
                                }
                                else
                                {
                                    entry.SetEventKind(HueEventKind.SensorDisabled);
                                }
                            }
                            break;
                        }

                        case "light_level":
                        {
                            var serialised = items[index].ToString();
                            var lightLevel = JsonConvert.DeserializeObject<LightLevelResponse>(serialised, new JsonSerializerSettings
                            {
                                MissingMemberHandling = MissingMemberHandling.Ignore,
                                NullValueHandling = NullValueHandling.Ignore
                            });
                            // light_level, temperature and device_power items each produce a
                            // record only when their measurement block is present, with that one
                            // reading as the value.
                            if (lightLevel.Light != null)
                            {
                                entry = new BridgeDeviceInfo();
                                entry.SetCreationTime(creationTime);
                                entry.SetEventKind(HueEventKind.LightLevel);
                                entry.SetResourceId(lightLevel.Id);
                                entry.SetValues(new double[] {lightLevel.Light.LightLevel});
                            }
                            break;
                        }

                        case "temperature":
                        {
                            var serialised = items[index].ToString();
                            var temperature = JsonConvert.DeserializeObject<TemperatureResponse>(serialised, new JsonSerializerSettings
                            {
                                MissingMemberHandling = MissingMemberHandling.Ignore,
                                NullValueHandling = NullValueHandling.Ignore
                            });
                            if (temperature.Temperature != null)
                            {
                                entry = new BridgeDeviceInfo();
                                entry.SetCreationTime(creationTime);
                                entry.SetEventKind(HueEventKind.Temperature);
                                entry.SetResourceId(temperature.Id);
                                entry.SetValues(new double[] {temperature.Temperature.Temperature});
                            }
                            break;
                        }

                        case "scene":
                        {
                            var serialised = items[index].ToString();
                            var scene = JsonConvert.DeserializeObject<StatusResponse>(serialised, new JsonSerializerSettings
                            {
                                MissingMemberHandling = MissingMemberHandling.Ignore,
                                NullValueHandling = NullValueHandling.Ignore
                            });
                            // Any status other than inactive, compared case-insensitively, counts
                            // as the scene being set; a missing status gives no record.
                            if (scene.Status != null && scene.Status.Active.ToLower() != "inactive")
                            {
                                entry = new BridgeDeviceInfo();
                                entry.SetCreationTime(creationTime);
                                entry.SetEventKind(HueEventKind.SceneSet);
                                entry.SetResourceId(scene.Id);
                            }
                            break;
                        }

                        case "device_power":
                        {
                            var serialised = items[index].ToString();
                            var power = JsonConvert.DeserializeObject<DevicePowerResponse>(serialised, new JsonSerializerSettings
                            {
                                MissingMemberHandling = MissingMemberHandling.Ignore,
                                NullValueHandling = NullValueHandling.Ignore
                            });
                            if (power.PowerState != null)
                            {
                                entry = new BridgeDeviceInfo();
                                entry.SetCreationTime(creationTime);
                                entry.SetEventKind(HueEventKind.DevicePower);
                                entry.SetResourceId(power.Id);
                                // Battery level is the only value reported for power items.
                                entry.SetValues(new double[] {power.PowerState.BatteryLevel});
                            }
                            break;
                        }

                        // Button items are accepted but produce no record and no log entry.
                        case "button":
                        {
                            break;
                        }
                        
                        case "contact":
                        {
                            var serialised = items[index].ToString();
                            var contact = JsonConvert.DeserializeObject<ContactResponse>(serialised, new JsonSerializerSettings
                            {
                                NullValueHandling = NullValueHandling.Ignore
                            });
                            if (contact.ContactReport != null)
                            {
                                entry = new BridgeDeviceInfo();
                                entry.SetCreationTime(creationTime);
                                // This is an exact, case-sensitive match: only the state string
                                // contact maps to Contact, and any other value maps to NoContact.
                                entry.SetEventKind(contact.ContactReport.State == "contact" ? HueEventKind.Contact : HueEventKind.NoContact);
                                entry.SetResourceId(contact.Id);
                            }
                            break;
                        }

                        default:
                        {
                            // Unknown types are logged, subject to verbose, and skipped.
                            DiagnosticLog.Error(verbose, "PhilipsHue/EventstreamDeserialiser", "Deserialise", "Deserialise failed - Event type [{0}] not provided for.", new object[] {types[index]});
                            break;
                        }
                    }
                    // entry stays null when a case chose not to report, so only populated records
                    // are added.
                    if(entry != null) {events.Add(entry);}
                }
                catch(Exception ex)
                {
                    // This log call is not gated by verbose, and it includes the item's raw text.
                    DiagnosticLog.Error("PhilipsHue/EventstreamDeserialiser", "Deserialise",
                           "Deserialise failed - {0}. Serialised item - {1}", new object[] {ex.Message, items[index].ToString()});
                }
            }
            // The list is empty when no item produced a record.
            return events;        }
        /// <summary>
        /// Parses the whole message again into typed items just to read each type, lowercased so
        /// the switch matches regardless of case. Like the main pass it reads only the first
        /// envelope, and any failure here, including a missing type, is not caught.
        /// </summary>
        private static IList<string> GetEventTypes(string json)
        {
            IList<string> types = new List<string>();
            var responses = JsonConvert.DeserializeObject<IList<EventstreamResponse<EventstreamResponseItem>>>
                    (json, new JsonSerializerSettings
                     {MissingMemberHandling = MissingMemberHandling.Ignore,
                      NullValueHandling = NullValueHandling.Ignore});
            var response = responses[0];
            var items = response.Data;
            foreach (var item in items) {types.Add(item.Type.ToLower());}
            return types;
        }
    }
}
