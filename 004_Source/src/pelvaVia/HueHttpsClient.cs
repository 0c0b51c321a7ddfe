/*
 * Talks to a Hue bridge over HTTPS, pairing to obtain an application key, reading devices, groups,
 * scenes and sensor states, and sending light, scene and motion commands. Each call builds its URL
 * from BridgeAddress and adds the stored key header through ProduceRequest. GET calls then go
 * through ProcessGetRequest or ProcessGetRequestList, which deserialize the response envelope and
 * map each data item with a caller-supplied filter and producer delegate. PUT calls serialize a
 * request object with ConvertToString and report success only on HTTP 200. Errors are logged
 * through DiagnosticLog and surface as empty lists, null, or false rather than exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Converters;
using Zenvatix.SimplSharp.PhilipsHue.Api.Requests;
using Zenvatix.SimplSharp.PhilipsHue.Api.Responses;
using Zenvatix.SimplSharp.PhilipsHue.Api.Responses.Responses;
using Crestron.SimplSharp.Net.Https;

namespace pelvaVia
{
	/// <summary>
	/// Class to handle HTTPS calls to the Hue API
	/// </summary>
	internal sealed class HueHttpsClient : IDisposable
	{
		#region FIELDS
		/// <summary>
		/// Host or IP placed into every URL by BuildUrl; it must be set before any request is
		/// built.
		/// </summary>
		public String BridgeAddress;
		private String applicationKey;
		/// <summary>
		/// Added to every request made by ProduceRequest, so SetApplicationKey or a successful
		/// CreateUser must come before any GET or PUT call.
		/// </summary>
		private HttpsHeader applicationKeyHeader;
		/// <summary>
		/// Only its debugEnabled flag is read, but every Process call and CreateUser dereferences
		/// it, so it must be assigned before the first request.
		/// </summary>
		public HueBridgeClient Controller;
		private HttpsClient client;
		/// <summary>
		/// Shared by ConvertToString: null members are left out of outgoing JSON and enums are
		/// written as their names, so optional parts of a request are only sent when set.
		/// </summary>
		private JsonSerializerSettings serializerSettings;
		#endregion

		#region METHODS
		/// <summary>
		/// Sets up the single HttpsClient reused by every request, with a timeout of 30 and
		/// certificate host and peer checks turned off.
		/// </summary>
		public HueHttpsClient()
		{
			this.client = new HttpsClient();
			this.client.HostVerification = false;
			this.client.PeerVerification = false;
			this.client.TimeoutEnabled = true;
			this.client.Timeout = 30;
			this.client.UserAgent = "ZenvatixMSM/1.0";
			this.serializerSettings = new JsonSerializerSettings();
			this.serializerSettings.NullValueHandling = NullValueHandling.Ignore;
			this.serializerSettings.Converters.Add(new StringEnumConverter());
		}

		private string BuildUrl(string resource)
		{
			if (String.IsNullOrEmpty(resource))
			{
				return string.Format("https://{0}/api", BridgeAddress);
			}
			return string.Format("https://{0}/clip/v2/resource/{1}", BridgeAddress, resource);
		}

		/// <summary>
		/// Returns true when content is null or holds an error, false when it starts a success
		/// object or mentions no error; code and description are filled from the first error entry.
		/// </summary>
		public bool ParseResponseError(string content, out string description, out int code)
		{
			if (content == null)
			{
				code = 0;
				description = "Response error - content is null!";
				return true;
			}
			code = 0;
			description = "";
			// A success object anywhere in the body takes priority, so a body holding both success
			// and error entries counts as success.
			Match match = new Regex("{\\s*\"success\"\\s*:").Match(content);
			if (match != null && match.Success)
			{
				code = 0;
				description = "";
				return false;
			}
			if (content.Contains("\"error\""))
			{
				try
				{
					JsonSerializerSettings settings = new JsonSerializerSettings();
					settings.MissingMemberHandling = MissingMemberHandling.Ignore;
					settings.NullValueHandling = NullValueHandling.Ignore;
					// The body is expected to be a JSON array of error wrappers; only the first
					// element's type and description are reported.
					CreateUserResponseErrorWrapper[] errors = JsonConvert.DeserializeObject<CreateUserResponseErrorWrapper[]>(content, settings);
					code = errors[0].Error.Type;
					description = errors[0].Error.Description;
				}
				catch (Exception ex)
				{
					DiagnosticLog.Info("PhilipsHue/HueHttpsClient", "TestForError", "Error deserialising response: {0}", new object[]
					{
						ex.Message
					});
				}
				// Still returns true if deserialization failed, leaving code 0 and an empty
				// description.
				return true;
			}
			return false;
		}

		/// <summary>
		/// Replaces both the stored key and the header object, so requests built after this call
		/// carry the new key.
		/// </summary>
		public void SetApplicationKey(string apiKey)
		{
			this.applicationKey = apiKey;
			this.applicationKeyHeader = new HttpsHeader("hue-application-key", apiKey);
		}

		/// <summary>
		/// Formats content with string.Format before sending, so literal JSON braces in the
		/// template must be doubled, as {{ and }}.
		/// </summary>
		private HttpsClientRequest ProduceRequest(RequestType requestType, string resource, string content, params object[] contentParameters)
		{
			return this.ProduceRequest(requestType, resource, string.Format(content, contentParameters));
		}

		private HttpsClientRequest ProduceRequest(RequestType requestType, string resource, string content)
		{
			HttpsClientRequest request = new HttpsClientRequest();
			request.Url = new Crestron.SimplSharp.Net.Http.UrlParser(this.BuildUrl(resource));
			request.Header.AddHeader(applicationKeyHeader);
			request.RequestType = requestType;
			// A null content leaves the request body unset, which is how every GET is built.
			if (content != null)
			{
				request.ContentString = content;
			}
			return request;
		}

		/// <summary>
		/// Sends the request and, on HTTP 200, turns each data item that passes selectItem (or
		/// every item when it is null) into a T via produceItem, dropping null results. Any failure
		/// yields an empty list, never null.
		/// </summary>
		private List<T> ProcessGetRequest<T, R>(HttpsClientRequest request, ItemSelector<T, R> produceItem, ItemFilter<R> selectItem)
		{
			string method = "ProcessGetRequest";
			List<T> list = new List<T>();
			// Url is logged before Dispatch, so the log line appears even when the request then
			// fails.
			DiagnosticLog.Debug(this.Controller.debugEnabled, "PhilipsHue/HueHttpsClient", method, "Sending... {0}", new object[]
			{
				request.Url
			});
			try
			{
				HttpsClientResponse httpsClientResponse = this.client.Dispatch(request);
				if (httpsClientResponse.Code == 200)
				{
					ApiResponse<R> apiResponse = null;
					try
					{
						JsonSerializerSettings settings = new JsonSerializerSettings();
						settings.MissingMemberHandling = MissingMemberHandling.Ignore;
						settings.NullValueHandling = NullValueHandling.Ignore;
						// A deserialization failure is only logged; apiResponse stays null and the
						// method returns the empty list.
						apiResponse = JsonConvert.DeserializeObject<ApiResponse<R>>(httpsClientResponse.ContentString, settings);
					}
					catch (Exception ex)
					{
						DiagnosticLog.Error("PhilipsHue/HueHttpsClient", method, "Deserialise failed - {0}. Serialised item - {1}", new object[]
						{
							ex.Message,
							httpsClientResponse.ContentString
						});
					}
					if (apiResponse != null)
					{
						if (selectItem != null)
						{
							foreach (R arg in apiResponse.Data)
							{
								if (selectItem(arg))
								{
									T t = produceItem(arg);
									// For value-type T such as int or double this check never
									// drops an item, so producer fallbacks like 0 are added as
									// real readings.
									if (t != null)
									{
										list.Add(t);
									}
								}
							}
							return list;
						}
						foreach (R arg2 in apiResponse.Data)
						{
							T t2 = produceItem(arg2);
							if (t2 != null)
							{
								list.Add(t2);
							}
						}
					}
				}
				else
				{
					string text = "";
					if (!string.IsNullOrEmpty(httpsClientResponse.ContentString))
					{
						JsonSerializerSettings settings = new JsonSerializerSettings();
						settings.MissingMemberHandling = MissingMemberHandling.Ignore;
						settings.NullValueHandling = NullValueHandling.Ignore;
						ApiResponse<R> errorResponse = JsonConvert.DeserializeObject<ApiResponse<R>>(httpsClientResponse.ContentString, settings);
						// Runs inside the outer try, so a body that cannot be parsed or has no
						// errors ends up in the Failure log instead of this one.
						text = errorResponse.Errors[0].Description;
					}
					DiagnosticLog.Error("PhilipsHue/HueHttpsClient", method, "Response code: {0} Content string: {1}", new object[]
					{
						httpsClientResponse.Code,
						text
					});
				}
			}
			catch (Exception ex2)
			{
				DiagnosticLog.Error("PhilipsHue/HueHttpsClient", method, "Failure: {0}", new object[]
				{
					ex2.Message
				});
			}
			return list;
		}

		/// <summary>
		/// Same flow as ProcessGetRequest, but each producer call returns a list whose items are
		/// all appended, letting one source item yield several results.
		/// </summary>
		private List<T> ProcessGetRequestList<T, R>(HttpsClientRequest request, ItemSelector<List<T>, R> produceItem, ItemFilter<R> selectItem)
		{
			string method = "ProcessGetRequestList";
			List<T> list = new List<T>();
			DiagnosticLog.Debug(this.Controller.debugEnabled, "PhilipsHue/HueHttpsClient", method, "Sending... {0}", new object[]
			{
				request.Url
			});
			HttpsClientResponse httpsClientResponse;
			try
			{
				// Dispatch has its own try so a transport failure returns the empty list at once
				// without reaching response handling.
				httpsClientResponse = this.client.Dispatch(request);
			}
			catch (Exception ex)
			{
				DiagnosticLog.Error("PhilipsHue/HueHttpsClient", method, "Failure: {0}", new object[]
				{
					ex.Message
				});
				return list;
			}
			if (httpsClientResponse.Code == 200)
			{
				ApiResponse<R> apiResponse = null;
				try
				{
					JsonSerializerSettings settings = new JsonSerializerSettings();
					settings.MissingMemberHandling = MissingMemberHandling.Ignore;
					settings.NullValueHandling = NullValueHandling.Ignore;
					apiResponse = JsonConvert.DeserializeObject<ApiResponse<R>>(httpsClientResponse.ContentString, settings);
				}
				catch (Exception ex2)
				{
					DiagnosticLog.Error("PhilipsHue/HueHttpsClient", method, "Deserialise failed - {0}. Serialised item - {1}", new object[]
					{
						ex2.Message,
						httpsClientResponse.ContentString
					});
				}
				if (apiResponse == null)
				{
					return list;
				}
				if (selectItem != null)
				{
					foreach (R arg in apiResponse.Data)
					{
						if (selectItem(arg))
						{
							List<T> list2 = produceItem(arg);
							if (list2 != null)
							{
								list.AddRange(list2);
							}
						}
					}
				}
				else
				{
					foreach (R arg2 in apiResponse.Data)
					{
						List<T> list3 = produceItem(arg2);
						if (list3 != null)
						{
							list.AddRange(list3);
						}
					}
				}
			}
			else
			{
				string text = "";
				if (!string.IsNullOrEmpty(httpsClientResponse.ContentString))
				{
					JsonSerializerSettings settings = new JsonSerializerSettings();
					settings.MissingMemberHandling = MissingMemberHandling.Ignore;
					settings.NullValueHandling = NullValueHandling.Ignore;
					// Unlike ProcessGetRequest, an unparseable error body is logged as the raw
					// content instead of falling through to an exception.
					try
					{
						ApiResponse<R> errorResponse = JsonConvert.DeserializeObject<ApiResponse<R>>(httpsClientResponse.ContentString, settings);
						text = errorResponse.Errors[0].Description;
					}
					catch (Exception)
					{
						text = httpsClientResponse.ContentString;
					}
				}
				DiagnosticLog.Error("PhilipsHue/HueHttpsClient", method, "Response code: {0} Content string: {1}", new object[]
				{
					httpsClientResponse.Code,
					text
				});
			}
			return list;
		}

		private List<T> ProcessGetRequest<T, R>(HttpsClientRequest request, ItemSelector<T, R> produceItem)
		{
			return this.ProcessGetRequest<T, R>(request, produceItem, null);
		}

		/// <summary>
		/// Returns true only for HTTP 200; any other code or an exception is logged and returns
		/// false.
		/// </summary>
		private bool ProcessPutRequest(HttpsClientRequest request)
		{
			string method = "ProcessPutRequest";
			DiagnosticLog.Debug(this.Controller.debugEnabled, "PhilipsHue/HueHttpsClient", method, "Sending to {0} with {1}", new object[]
			{
				request.Url,
				request.ContentString
			});
			try
			{
				HttpsClientResponse httpsClientResponse = this.client.Dispatch(request);
				if (httpsClientResponse.Code == 200)
				{
					return true;
				}
				string text = "";
				if (!string.IsNullOrEmpty(httpsClientResponse.ContentString))
				{
					JsonSerializerSettings settings = new JsonSerializerSettings();
					settings.MissingMemberHandling = MissingMemberHandling.Ignore;
					settings.NullValueHandling = NullValueHandling.Ignore;
					// The response data shape is irrelevant here, so JToken lets any error
					// envelope parse; only the first error description is logged.
					ApiResponse<JToken> apiResponse = JsonConvert.DeserializeObject<ApiResponse<JToken>>(httpsClientResponse.ContentString, settings);
					text = apiResponse.Errors[0].Description;
				}
				DiagnosticLog.Error("PhilipsHue/HueHttpsClient", method, "Response code: {0} Content string: {1}", new object[]
				{
					httpsClientResponse.Code,
					text
				});
			}
			catch (Exception ex)
			{
				DiagnosticLog.Error("PhilipsHue/HueHttpsClient", method, "Failure: {0}", new object[]
				{
					ex.Message
				});
			}
			return false;
		}

		/// <summary>
		/// Pairs with the bridge by POSTing to the /api endpoint without the key header; on success
		/// the returned username becomes the application key for all later requests.
		/// </summary>
		public bool CreateUser(out string username, out int code)
		{
			string method = "CreateUser";
			HttpsClientRequest request = new HttpsClientRequest();
			request.Url = new Crestron.SimplSharp.Net.Http.UrlParser(this.BuildUrl(null));
			request.RequestType = RequestType.Post;
			request.ContentString = "{\"devicetype\": \"ZenvatixHue#Processor\", \"generateclientkey\":true}";
			// Dispatch sits outside any try, so a transport exception propagates to the caller,
			// unlike the other request methods.
			HttpsClientResponse httpsClientResponse = this.client.Dispatch(request);
			DiagnosticLog.Debug(this.Controller.debugEnabled, "PhilipsHue/HueHttpsClient", "CreateUser", "Sending... {0}", new object[]
			{
				request.Url
			});
			// code is the HTTP status, so a bridge-level error inside a 200 response still reports
			// 200; the error type is only logged.
			code = httpsClientResponse.Code;
			if (httpsClientResponse.Code != 200)
			{
				string text = "";
				if (!string.IsNullOrEmpty(httpsClientResponse.ContentString))
				{
					text = httpsClientResponse.ContentString;
				}
				DiagnosticLog.Error("PhilipsHue/HueHttpsClient", method, "Creating user response code: {0} Content string: {1}", new object[]
				{
					httpsClientResponse.Code,
					text
				});
			}
			else
			{
				string description;
				int errorCode;
				// ParseResponseError returns false for success, so this branch reads the username.
				if (!ParseResponseError(httpsClientResponse.ContentString, out description, out errorCode))
				{
					JsonSerializerSettings settings = new JsonSerializerSettings();
					settings.MissingMemberHandling = MissingMemberHandling.Ignore;
					settings.NullValueHandling = NullValueHandling.Ignore;
					CreateUserResponse[] responses = JsonConvert.DeserializeObject<CreateUserResponse[]>(httpsClientResponse.ContentString, settings);
					if (responses != null && responses.Length > 0 && responses[0].Success != null && responses[0].Success.Count > 0)
					{
						// Takes the "username" entry of the first success object; a response
						// without that key makes the dictionary lookup throw.
						username = responses[0].Success["username"];
						SetApplicationKey(username);
						return true;
					}
					DiagnosticLog.Error("PhilipsHue/HueHttpsClient", method, "Username could not be retrieved from API response.", new object[0]);
				}
				else
				{
					DiagnosticLog.Error("PhilipsHue/HueHttpsClient", method, "CreateUser failed ({0}): {1}", new object[]
					{
						errorCode,
						description
					});
				}
			}
			// Every failure path ends here with an empty username and false.
			username = string.Empty;
			return false;
		}

		/// <summary>
		/// Yields one Record per light service of a device, or null when the device has none or
		/// lacks an id, name or service list.
		/// </summary>
		private List<Record> ProduceDeviceItem(DeviceResponse response)
		{
			if (response == null || response.Id == null || response.Metadata == null || response.Metadata.Name == null || response.Services == null)
			{
				return null;
			}
			List<Record> list = new List<Record>();
			foreach (DeviceResponseService deviceResponseService in response.Services)
			{
				if (deviceResponseService.RType == "light")
				{
					Record record = new Record();
					record.Id = response.Id;
					record.Name = response.Metadata.Name;
					record.LightId = deviceResponseService.RId;
					// Costs one extra GET per light; for device "Desk" whose light is named "Lamp"
					// the record name becomes "Desk Lamp", and a failed lookup leaves it as
					// "Desk".
					string text = this.GetLightName(deviceResponseService.RId);
					if (text != null)
					{
						record.Name = record.Name + " " + text;
					}
					list.Add(record);
				}
			}
			if (list.Count != 0)
			{
				return list;
			}
			return null;
		}

		/// <summary>
		/// Passes a device when at least one of its services has type "light".
		/// </summary>
		private bool SelectDeviceItem(DeviceResponse response)
		{
			if (response == null || response.Services == null)
			{
				return false;
			}
			foreach (DeviceResponseService deviceResponseService in response.Services)
			{
				if (deviceResponseService.RType == "light")
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Needs one device GET plus one light GET per light service found, since ProduceDeviceItem
		/// looks up each light name.
		/// </summary>
		internal List<Record> GetLights()
		{
			List<Record> result;
			if ((result = ProcessGetRequestList<Record, DeviceResponse>(ProduceRequest(RequestType.Get, "device", null), ProduceDeviceItem, SelectDeviceItem)) != null)
			{
				return result;
			}
			return new List<Record>();
		}

		/// <summary>
		/// Builds one LightInfo per device, keeping the service id of each known sensor type; other
		/// service types are ignored, and if a type repeats the last id wins.
		/// </summary>
		private LightInfo ProduceSensorItem(DeviceResponse response)
		{
			if (response == null || response.Id == null || response.Metadata == null || response.Metadata.Name == null || response.Services == null)
			{
				return null;
			}
			LightInfo result = new LightInfo();
			result.Id = response.Id;
			result.Name = response.Metadata.Name;
			foreach (DeviceResponseService deviceResponseService in response.Services)
			{
				switch (deviceResponseService.RType)
				{
				case "motion":
					result.MotionId = deviceResponseService.RId;
					continue;
				case "light_level":
					result.LightLevelId = deviceResponseService.RId;
					continue;
				case "temperature":
					result.TemperatureId = deviceResponseService.RId;
					continue;
				case "device_power":
					result.DevicePowerId = deviceResponseService.RId;
					continue;
				case "contact":
					result.ContactId = deviceResponseService.RId;
					continue;
				}
			}
			return result;
		}

		/// <summary>
		/// A device whose only sensor-like service is device_power is not selected, although the
		/// producer would record that id.
		/// </summary>
		private bool SelectSensorItem(DeviceResponse response)
		{
			if (response == null || response.Services == null)
			{
				return false;
			}
			foreach (DeviceResponseService deviceResponseService in response.Services)
			{
				if (deviceResponseService.RType == "motion" || deviceResponseService.RType == "light_level" || deviceResponseService.RType == "temperature" || deviceResponseService.RType == "contact")
				{
					return true;
				}
			}
			return false;
		}

		internal List<LightInfo> GetDeviceSensors()
		{
			List<LightInfo> result;
			if ((result = ProcessGetRequest<LightInfo, DeviceResponse>(ProduceRequest(RequestType.Get, "device", null), ProduceSensorItem, SelectSensorItem)) != null)
			{
				return result;
			}
			return new List<LightInfo>();
		}

		/// <summary>
		/// Skips groups owned by a private_group or bridge_home, compared case-insensitively; for
		/// others the name comes from a GET on the owner resource, such as room/&lt;rid&gt;.
		/// </summary>
		private NamedItem ProduceGroupItem(GroupResponse response)
		{
			if (response == null || response.Id == null || response.Owner == null || response.Owner.RType == null || response.Owner.Rid == null || response.Owner.RType.ToLower() == "private_group" || response.Owner.RType.ToLower() == "bridge_home")
			{
				return null;
			}
			return new NamedItem
			{
				Id = response.Id,
				Kind = response.Owner.RType,
				GroupRid = response.Owner.Rid,
				Name = this.GetName(response.Owner.RType, response.Owner.Rid)
			};
		}

		/// <summary>
		/// One grouped_light GET plus one name lookup per kept group.
		/// </summary>
		internal List<NamedItem> GetGroupOwnerships()
		{
			List<NamedItem> result;
			if ((result = ProcessGetRequest<NamedItem, GroupResponse>(ProduceRequest(RequestType.Get, "grouped_light", null), ProduceGroupItem)) != null)
			{
				return result;
			}
			return new List<NamedItem>();
		}

		/// <summary>
		/// Maps a scene to its id, name and the id of the group it belongs to; items without an id,
		/// name or group id are dropped.
		/// </summary>
		private Link ProduceSceneItem(SceneResponse response)
		{
			if (response == null || response.Id == null || response.Metadata.Name == null || response.Group.Rid == null)
			{
				return null;
			}
			Link result = new Link();
			result.Id = response.Id;
			result.Title = response.Metadata.Name;
			result.GroupRid = response.Group.Rid;
			return result;
		}

		internal List<Link> GetScenes()
		{
			List<Link> result;
			if ((result = ProcessGetRequest<Link, SceneResponse>(ProduceRequest(RequestType.Get, "scene", null), ProduceSceneItem)) != null)
			{
				return result;
			}
			return new List<Link>();
		}

		/// <summary>
		/// Same mapping as ProduceSceneItem, applied to smart scenes.
		/// </summary>
		private Link ProduceSmartSceneItem(SmartSceneResponse response)
		{
			if (response == null || response.Id == null || response.Metadata.Name == null || response.Group.Rid == null)
			{
				return null;
			}
			Link result = new Link();
			result.Id = response.Id;
			result.Title = response.Metadata.Name;
			result.GroupRid = response.Group.Rid;
			return result;
		}

		internal List<Link> GetSmartScenes()
		{
			return ProcessGetRequest<Link, SmartSceneResponse>(ProduceRequest(RequestType.Get, "smart_scene", null), ProduceSmartSceneItem);
		}

		/// <summary>
		/// Light on state is required; brightness, mirek and xy colour are copied only when the
		/// matching section is present, otherwise they keep their defaults.
		/// </summary>
		private SceneEventArgs ProduceLightItem(LightResponse response)
		{
			if (response == null || response.Id == null || response.On == null)
			{
				return null;
			}
			SceneEventArgs item = new SceneEventArgs();
			item.Id = response.Id;
			item.IsOn = response.On.On;
			if (response.Dimming != null)
			{
				item.Brightness = response.Dimming.Brightness;
			}
			if (response.ColourTemperature != null)
			{
				item.Mirek = response.ColourTemperature.Mirek;
			}
			if (response.Colour != null)
			{
				item.ColourX = response.Colour.Xy.X;
				item.ColourY = response.Colour.Xy.Y;
			}
			return item;
		}

		/// <summary>
		/// Fetches a single light by id and returns its first mapped item, or null when the request
		/// fails or yields nothing.
		/// </summary>
		internal SceneEventArgs GetLightState(string resourceId)
		{
			List<SceneEventArgs> list = ProcessGetRequest<SceneEventArgs, LightResponse>(ProduceRequest(RequestType.Get, "light/" + resourceId, null), ProduceLightItem);
			if (list != null && list.Count != 0)
			{
				return list[0];
			}
			return null;
		}

		/// <summary>
		/// Returns the light's name or null, which GetLightName turns into a null result.
		/// </summary>
		private string ProduceLightItemName(LightResponse response)
		{
			if (response == null || response.Id == null || response.Data == null || response.Data.Name == null)
			{
				return null;
			}
			return response.Data.Name;
		}

		internal string GetLightName(string resourceId)
		{
			List<string> list = ProcessGetRequest<string, LightResponse>(ProduceRequest(RequestType.Get, "light/" + resourceId, null), ProduceLightItemName);
			if (list != null && list.Count != 0)
			{
				return list[0];
			}
			return null;
		}

		private StateEventArgs ProduceMotionItem(MotionResponse response)
		{
			if (response == null || response.Id == null)
			{
				return null;
			}
			return new StateEventArgs
			{
				Id = response.Id,
				IsEnabled = response.Enabled
			};
		}

		/// <summary>
		/// Returns 0 when the response or its light section is missing, and ProcessGetRequest keeps
		/// that 0 as a reading.
		/// </summary>
		private int ProduceMotionLightLevelItem(LightLevelResponse response)
		{
			if (response == null || response.Light == null)
			{
				return 0;
			}
			return response.Light.LightLevel;
		}

		/// <summary>
		/// Returns 0.0 when the temperature section is missing, kept as a reading in the same way.
		/// </summary>
		private double ProduceMotionTemperatureItem(TemperatureResponse response)
		{
			if (response == null || response.Temperature == null)
			{
				return 0.0;
			}
			return response.Temperature.Temperature;
		}

		/// <summary>
		/// Always returns an object: with no contact state Id stays null and HasContact false;
		/// HasContact is true only for the state "contact".
		/// </summary>
		private StateEventArgs ProduceContactItem(ContactResponse response)
		{
			StateEventArgs state = new StateEventArgs();
			if (response != null && (response.ContactReport != null && !string.IsNullOrEmpty(response.ContactReport.State)))
			{
				state.Id = response.Id;
				state.HasContact = response.ContactReport.State == "contact";
			}
			return state;
		}

		/// <summary>
		/// Combines up to four resource reads into one state; each empty id skips its request, and
		/// the motion read comes first because its result becomes the base object.
		/// </summary>
		internal StateEventArgs GetSensorState(string motionId, string motionLightLevelId, string motionTemperatureId, string contactId)
		{
			StateEventArgs state = new StateEventArgs();
			if (!string.IsNullOrEmpty(motionId))
			{
				List<StateEventArgs> list = ProcessGetRequest<StateEventArgs, MotionResponse>(ProduceRequest(RequestType.Get, "motion/" + motionId, null), ProduceMotionItem);
				if (list == null || list.Count == 0)
				{
					// When a motion id is given but the read yields nothing, the whole result is
					// null even if the other ids are valid.
					return null;
				}
				state = list[0];
			}
			if (!string.IsNullOrEmpty(motionLightLevelId))
			{
				List<int> lightLevels = ProcessGetRequest<int, LightLevelResponse>(ProduceRequest(RequestType.Get, "light_level/" + motionLightLevelId, null), ProduceMotionLightLevelItem);
				// A failed or empty read sets 0, so 0 can mean either a real reading or no data.
				state.LightLevel = ((lightLevels == null || lightLevels.Count == 0) ? 0 : lightLevels[0]);
			}
			if (!string.IsNullOrEmpty(motionTemperatureId))
			{
				List<double> temperatures = ProcessGetRequest<double, TemperatureResponse>(ProduceRequest(RequestType.Get, "temperature/" + motionTemperatureId, null), ProduceMotionTemperatureItem);
				state.Temperature = ((temperatures == null || temperatures.Count == 0) ? 0.0 : temperatures[0]);
			}
			if (!string.IsNullOrEmpty(contactId))
			{
				List<StateEventArgs> contacts = ProcessGetRequest<StateEventArgs, ContactResponse>(ProduceRequest(RequestType.Get, "contact/" + contactId, null), ProduceContactItem);
				if (contacts != null && contacts.Count > 0)
				{
					state.HasContact = contacts[0].HasContact;
					// The contact's Id replaces the motion id, and becomes null when the contact
					// report had no state.
					state.Id = contacts[0].Id;
				}
			}
			return state;
		}

		/// <summary>
		/// Requires both dimming and on sections; a group missing either yields no reading and
		/// GetGroupedLightState returns null.
		/// </summary>
		private ReadingEventArgs ProduceGroupedLightItem(GroupResponse response)
		{
			if (response == null || response.Id == null || response.Dimming == null || response.On == null)
			{
				return null;
			}
			return new ReadingEventArgs
			{
				Id = response.Id,
				Brightness = response.Dimming.Brightness,
				IsOn = response.On.On
			};
		}

		internal ReadingEventArgs GetGroupedLightState(string resourceId)
		{
			List<ReadingEventArgs> list = ProcessGetRequest<ReadingEventArgs, GroupResponse>(ProduceRequest(RequestType.Get, "grouped_light/" + resourceId, null), ProduceGroupedLightItem);
			if (list != null && list.Count != 0)
			{
				return list[0];
			}
			return null;
		}

		/// <summary>
		/// Maps a device_power resource to its id and battery level; a missing power state yields
		/// no item.
		/// </summary>
		private CodeEventArgs ProducePowerItem(DevicePowerResponse response)
		{
			if (response == null || response.Id == null || response.PowerState == null)
			{
				return null;
			}
			return new CodeEventArgs
			{
				Id = response.Id,
				BatteryLevel = response.PowerState.BatteryLevel
			};
		}

		internal CodeEventArgs GetDevicePower(string resourceId)
		{
			List<CodeEventArgs> list = ProcessGetRequest<CodeEventArgs, DevicePowerResponse>(ProduceRequest(RequestType.Get, "device_power/" + resourceId, null), ProducePowerItem);
			if (list != null && list.Count != 0)
			{
				return list[0];
			}
			return null;
		}

		private string ProduceNameByRidItem(NameByRidResponse response)
		{
			if (response == null || response.Metadata == null)
			{
				return null;
			}
			return response.Metadata.Name;
		}

		/// <summary>
		/// Returns the resource type itself for bridge_home without a request, and an empty string
		/// when the lookup fails.
		/// </summary>
		private string GetName(string resource, string rid)
		{
			if (resource.Equals("bridge_home"))
			{
				return resource;
			}
			List<string> list = ProcessGetRequest<string, NameByRidResponse>(ProduceRequest(RequestType.Get, resource + "/" + rid, null), ProduceNameByRidItem);
			if (list == null || list.Count == 0)
			{
				return string.Empty;
			}
			return list[0];
		}

		private string ProduceDeviceItemName(NameByRidResponse response)
		{
			if (response == null || response.Metadata == null)
			{
				return null;
			}
			return response.Metadata.Name;
		}

		/// <summary>
		/// Empty string, not null, when the lookup yields nothing.
		/// </summary>
		private string GetDeviceName(string resourceId)
		{
			List<string> list = ProcessGetRequest<string, NameByRidResponse>(ProduceRequest(RequestType.Get, "device/" + resourceId, null), ProduceDeviceItemName);
			if (list == null || list.Count == 0)
			{
				return string.Empty;
			}
			return list[0];
		}

		/// <summary>
		/// Returns an empty string on serialization failure, which every command method treats as
		/// "do not send" and reports false.
		/// </summary>
		private string ConvertToString(object obj)
		{
			string result;
			try
			{
				result = JsonConvert.SerializeObject(obj, Formatting.None, serializerSettings);
			}
			catch (Exception ex)
			{
				DiagnosticLog.Error("PhilipsHue/HueHttpsClient", "SerialiseContent", ex.Message, new object[0]);
				result = string.Empty;
			}
			return result;
		}

		/// <summary>
		/// Always switches the resource on along with the new brightness; a duration of zero or
		/// less omits the transition so the bridge default applies.
		/// </summary>
		private bool SetResourceBrightness(string resourceId, int brightness, int duration)
		{
			// Input is clamped to 0..65535 and scaled to a percent; Math.Max with 0.0 makes the
			// arithmetic double, so 32768 gives about 50.0 rather than 0 from integer division.
			double percent = Math.Min(Math.Max(brightness, 0.0), ushort.MaxValue) / ushort.MaxValue * 100.0;
			LightRequest lightRequest = new LightRequest
			{
				On = new RequestOn
				{
					On = true
				},
				Dimming = new RequestDimming
				{
					Brightness = percent
				}
			};
			if (duration > 0)
			{
				lightRequest.Dynamics = new RequestDynamics
				{
					Duration = duration
				};
			}
			string text = ConvertToString(lightRequest);
			return !string.IsNullOrEmpty(text) && ProcessPutRequest(ProduceRequest(RequestType.Put, resourceId, text));
		}

		public bool SetLightBrightness(string resourceId, int brightness, int duration)
		{
			return SetResourceBrightness("light/" + resourceId, brightness, duration);
		}

		public bool SetGroupedLightBrightness(string resourceId, int brightness, int duration)
		{
			return SetResourceBrightness("grouped_light/" + resourceId, brightness, duration);
		}

		private bool SetResourceColour(string resourceId, int brightness, int hue, int saturation, int duration)
		{
			// level is a 0..1 fraction used both as the HSV value and, times 100, as the dimming
			// percent.
			double level = Math.Min(Math.Max(brightness, 0.0), ushort.MaxValue) / ushort.MaxValue;
			// Hue 0..65535 maps to 0..360 degrees and saturation to 0..1; hue 16384 gives about 90
			// degrees.
			double[] xy = ColourConverter.HsvToXy(Math.Min(Math.Max(hue, 0.0), ushort.MaxValue) / ushort.MaxValue * 360.0, Math.Min(Math.Max(saturation, 0.0), ushort.MaxValue) / ushort.MaxValue, level);
			LightRequest lightRequest = new LightRequest
			{
				On = new RequestOn
				{
					On = true
				},
				Colour = new RequestColour
				{
					XY = new RequestXY
					{
						X = xy[0],
						Y = xy[1]
					}
				},
				Dimming = new RequestDimming
				{
					Brightness = level * 100.0
				}
			};
			if (duration > 0)
			{
				lightRequest.Dynamics = new RequestDynamics
				{
					Duration = duration
				};
			}
			string text = ConvertToString(lightRequest);
			return !string.IsNullOrEmpty(text) && ProcessPutRequest(ProduceRequest(RequestType.Put, resourceId, text));
		}

		public bool SetLightColour(string resourceId, int brightness, int hue, int saturation, int duration)
		{
			return SetResourceColour("light/" + resourceId, brightness, hue, saturation, duration);
		}

		public bool SetGroupedLightColour(string resourceId, int brightness, int hue, int saturation, int duration)
		{
			return SetResourceColour("grouped_light/" + resourceId, brightness, hue, saturation, duration);
		}

		private bool SetResourceColourTemperature(string resourceId, int brightness, int colourTemperature, int duration)
		{
			// Kelvin is clamped to 2000..6500 and converted to mirek by 1,000,000 / K with
			// truncation: 4000 gives 250, 1000 is clamped to give 500, and 10000 is clamped to
			// give 153.
			int mirek = (int)(1000000.0 / Math.Min(6500.0, Math.Max(2000.0, colourTemperature)));
			double percent = Math.Min(Math.Max(brightness, 0.0), ushort.MaxValue) / ushort.MaxValue * 100.0;
			LightRequest lightRequest = new LightRequest
			{
				On = new RequestOn
				{
					On = true
				},
				ColourTemperature = new RequestColourTemperature
				{
					Mirek = mirek
				},
				Dimming = new RequestDimming
				{
					Brightness = percent
				}
			};
			if (duration > 0)
			{
				lightRequest.Dynamics = new RequestDynamics
				{
					Duration = duration
				};
			}
			string text = ConvertToString(lightRequest);
			return !string.IsNullOrEmpty(text) && ProcessPutRequest(ProduceRequest(RequestType.Put, resourceId, text));
		}

		public bool SetLightColourTemperature(string resourceId, int brightness, int kelvin, int duration)
		{
			return SetResourceColourTemperature("light/" + resourceId, brightness, kelvin, duration);
		}

		public bool SetGroupedLightColourTemperature(string resourceId, int brightness, int colourTemperature, int duration)
		{
			return SetResourceColourTemperature("grouped_light/" + resourceId, brightness, colourTemperature, duration);
		}

		public bool RecallScene(string resourceId, int duration, bool active)
		{
			// active true selects the dynamic_palette action and false selects the plain active
			// action.
			SceneRequestAction action = active ? SceneRequestAction.dynamic_palette : SceneRequestAction.active;
			object obj;
			// Only a positive duration uses the transitioned request type that carries a duration;
			// otherwise the plain scene request is sent.
			if (duration > 0)
			{
				obj = new SceneTransitionedRequest();
				((SceneTransitionedRequest)obj).Recall.Action = action;
				((SceneTransitionedRequest)obj).Recall.Duration = duration;
			}
			else
			{
				obj = new SceneRequest();
				((SceneRequest)obj).Recall.Action = action;
			}
			string text = ConvertToString(obj);
			return !string.IsNullOrEmpty(text) && ProcessPutRequest(ProduceRequest(RequestType.Put, "scene/" + resourceId, text));
		}

		/// <summary>
		/// Sends the activate action with no duration option.
		/// </summary>
		public bool ActivateSmartScene(string resourceId)
		{
			SmartSceneRequest request = new SmartSceneRequest
			{
				Recall = new RequestRecall<SmartSceneRequestAction>
				{
					Action = SmartSceneRequestAction.activate
				}
			};
			string text = ConvertToString(request);
			return !string.IsNullOrEmpty(text) && ProcessPutRequest(ProduceRequest(RequestType.Put, "smart_scene/" + resourceId, text));
		}

		/// <summary>
		/// Only the on state and an optional transition are set, so brightness and colour are left
		/// unchanged.
		/// </summary>
		private bool SetResourceOn(string resourceId, bool state, int duration)
		{
			LightRequest lightRequest = new LightRequest
			{
				On = new RequestOn
				{
					On = state
				}
			};
			if (duration > 0)
			{
				lightRequest.Dynamics = new RequestDynamics
				{
					Duration = duration
				};
			}
			string text = ConvertToString(lightRequest);
			return !string.IsNullOrEmpty(text) && ProcessPutRequest(ProduceRequest(RequestType.Put, resourceId, text));
		}

		public bool SetLightOn(string resourceId, bool state, int duration)
		{
			return SetResourceOn("light/" + resourceId, state, duration);
		}

		public bool SetGroupedLightOn(string resourceId, bool state, int duration)
		{
			return SetResourceOn("grouped_light/" + resourceId, state, duration);
		}

		/// <summary>
		/// Turns motion sensing for a motion resource on or off.
		/// </summary>
		public bool SetMotionEnabled(string resourceId, bool state)
		{
			MotionRequest request = new MotionRequest
			{
				Enabled = state
			};
			string text = ConvertToString(request);
			return !string.IsNullOrEmpty(text) && ProcessPutRequest(ProduceRequest(RequestType.Put, "motion/" + resourceId, text));
		}

		/// <summary>
		/// Aborts any request in progress before disposing; the client field is then null, so any
		/// later call on this instance throws.
		/// </summary>
		public void Dispose()
		{
			this.client.Abort();
			this.client.Dispose();
			this.client = null;
		}
		#endregion

		/// <summary>
		/// Decides whether a deserialized item should be mapped at all; a null filter passes every
		/// item.
		/// </summary>
		private delegate bool ItemFilter<T>(T item);

		/// <summary>
		/// Maps one deserialized item to a result; a null return means the item is skipped.
		/// </summary>
		private delegate TResult ItemSelector<TResult, TSource>(TSource item);
	}
}
