/*
 * Polls a Hue bridge's event stream over HTTPS in a blocking loop and hands each parsed event to
 * the owning HueBridgeClient through a matching Raise call. Listen repeatedly calls GetNextEvents,
 * which builds a GET request via CreateRequest, sends it on the one shared HttpsClient and passes
 * a 200 body to EventStreamParser. Any other status, or any exception, yields null, and the loop
 * simply polls again. ProcessEvents switches on each event's kind and reads its numbers by
 * position from GetValues. Controller must be assigned before Listen runs, because the logging
 * calls read its debugEnabled flag, and Dispose ends the loop by clearing the flag and releasing
 * the client.
 */
namespace pelvaVia
{
  using Crestron.SimplSharp;
  using Crestron.SimplSharp.Net.Https;
  using System;
  using System.Collections.Generic;

  /// <summary>
  /// Hue api relies on server side events for the triggered events e.g. Sensor/button pressed. 
  /// This class serves accomplishes this as well as making API requests.
  /// </summary>
  internal sealed class EventstreamListener : IDisposable
  {
    /// <summary>
    /// Main driver context.
    /// </summary>
    public HueBridgeClient Controller;

    /// <summary>
    /// Bridge address.
    /// </summary>
    private string address;

    /// <summary>
    /// Hub key; one required in every API request.
    /// </summary>
    private string key;

    /// <summary>
    /// Used to make https connections and get data.
    /// </summary>
    private HttpsClient http;

    /// <summary>
    /// Set by Listen and cleared by Dispose; the loop tests it only between requests, so clearing
    /// it stops polling once the request in progress has returned.
    /// </summary>
    private bool listening;

    /// <summary>
    /// Create an instance of the EventListener class.
    /// </summary>
    /// <param name="address"></param>
    /// <param name="key"></param>
    public EventstreamListener(string address, string key)
    {
      this.address = address;
      // A single client is created here and reused for every poll, so Dispose is the one place
      // that releases the connection.
      this.http = new HttpsClient();
      this.http.HostVerification = false;
      this.http.PeerVerification = false;
      this.http.TimeoutEnabled = false;
      this.http.Timeout = 30;
      this.http.UserAgent = "ZenvatixMSM/1.0";
      // Sent as a header on every event stream request built by CreateRequest.
      this.key = key;
    }

    /// <summary>
    /// Method that continually loops and triggers events.
    /// </summary>
    /// <param name="obj"></param>
    public void Listen(object obj)
    {
      // Setting the flag here means Listen blocks its calling thread until Dispose clears it, so
      // the caller should run it on a thread of its own.
      this.listening = true;
      while (this.listening)
      {
        // Each iteration catches its own exceptions, so one failed poll or batch is logged and the
        // loop carries on; there is no pause between polls.
        try
        {
          IList<BridgeDeviceInfo> events = this.GetNextEvents();
          // Null means the request failed or returned a non-200 status, and in that case nothing
          // is processed before the next poll.
          if (events != null)
          {
            this.ProcessEvents(events);
          }
        }
        catch (Exception ex)
        {
          // Written only when the controller's debugEnabled flag is set.
          DiagnosticLog.Debug(this.Controller.debugEnabled, "PhilipsHue/EventstreamListener", "Listen", "Error whilst listening to event stream: " + ex.Message);
        }
      }
    }

    /// <summary>
    /// Method that generates a HttpsClientRequest.
    /// </summary>
    /// <returns>HttpsClientRequest</returns>
    private HttpsClientRequest CreateRequest()
    {
      var request = new HttpsClientRequest
      {
        Url = new Crestron.SimplSharp.Net.Http.UrlParser(String.Format("https://{0}/eventstream/clip/v2", this.address)),
        RequestType = RequestType.Get
      };
      // The stored key goes into the hue-application-key header on every request.
      request.Header.AddHeader(new HttpsHeader("hue-application-key", this.key));
      return request;
    }

    /// <summary>
    /// Method that queries the event stream causing the bridge to respond with any new events. 
    /// Bridge maintains a queue of the past 100 events generated.
    /// </summary>
    /// <returns></returns>
    private IList<BridgeDeviceInfo> GetNextEvents()
    {
      string method = "GetNextEvents";
      try
      {
        var request = this.CreateRequest();
        // Dispatch blocks until the bridge answers, and this is where the loop spends most of its
        // time.
        var response = this.http.Dispatch(request);
        // Logged after Dispatch, so a request that throws never has its URL logged.
        DiagnosticLog.Debug(this.Controller.debugEnabled, "PhilipsHue/EventstreamListener", method, "Sending... " + request.Url);
        // Only a 200 response is parsed; any other code is logged as an error and turned into
        // null.
        if (response.Code == 200)
        {
          // The parser also receives the debug flag so it can log as it reads the body.
          return EventStreamParser.ParseEventStream(response.ContentString, this.Controller.debugEnabled);
        }
        else
        {
          DiagnosticLog.Error("PhilipsHue/EventstreamListener", method, "Get Next Event Response Code: {0}", response.Code);
          return null;
        }
      }
      catch (Exception ex)
      {
        // Exceptions from dispatching or parsing stop here and become null, so they do not reach
        // the catch in Listen.
        DiagnosticLog.Error("PhilipsHue/EventstreamListener", method, "Get Next Event failed - {0}", ex.Message);
        return null;
      }
    }

    /// <summary>
    /// Method that processes the next event(s) according to the type.
    /// </summary>
    /// <param name="events"></param>
    private void ProcessEvents(IList<BridgeDeviceInfo> events)
    {
      string method = "ProcessEvents";
      DiagnosticLog.Debug(this.Controller.debugEnabled, "PhilipsHue/EventstreamListener", method, "Process Events - {0} events", events.Count);
      // Each event has its own try block, so an error in one event is logged and the remaining
      // events in the batch are still handled.
      foreach (BridgeDeviceInfo e in events)
      {
        try
        {
          // Null entries in the parsed list are skipped.
          if (e == null)
          {
            continue;
          }
          HueEventKind type = e.GetEventKind();
          switch (type)
          {
            case HueEventKind.LightOn:
              DiagnosticLog.Debug(this.Controller.debugEnabled, "PhilipsHue/EventstreamListener", method, "Light {0} turned on at {1}", e.GetResourceId(), e.GetCreationTime());
              this.Controller.RaiseLightSwitched(e.GetResourceId(), true);
              break;

            case HueEventKind.LightOff:
              DiagnosticLog.Debug(this.Controller.debugEnabled, "PhilipsHue/EventstreamListener", method, "Light {0} turned off at {1}", e.GetResourceId(), e.GetCreationTime());
              this.Controller.RaiseLightSwitched(e.GetResourceId(), false);
              break;

            case HueEventKind.LightBrightness:
              // For brightness events the value is the first entry in GetValues.
              DiagnosticLog.Debug(this.Controller.debugEnabled, "PhilipsHue/EventstreamListener", method, "Light {0} brightness set to {1} at {2}", e.GetResourceId(), e.GetValues()[0], e.GetCreationTime());
              this.Controller.RaiseLightBrightnessChanged(e.GetResourceId(), e.GetValues()[0]);
              break;

            case HueEventKind.LightColour:
              // Colour events carry three values in a fixed order: temperature at index 0, then x
              // at index 1 and y at index 2, and they are passed to the controller in that order.
              DiagnosticLog.Debug(this.Controller.debugEnabled, "PhilipsHue/EventstreamListener", method, "Light {0} colour set to temperature:{1}, x:{2}, y:{3} at {4}", e.GetResourceId(), e.GetValues()[0], e.GetValues()[1], e.GetValues()[2], e.GetCreationTime());
              this.Controller.RaiseLightColourChanged(e.GetResourceId(), e.GetValues()[0], e.GetValues()[1], e.GetValues()[2]);
              break;

            case HueEventKind.LightTemp:
              DiagnosticLog.Debug(this.Controller.debugEnabled, "PhilipsHue/EventstreamListener", method, "Light {0} colour temperature set to {1} at {2}", e.GetResourceId(), e.GetValues()[0], e.GetCreationTime());
              this.Controller.RaiseLightTemperatureChanged(e.GetResourceId(), e.GetValues()[0]);
              break;

            case HueEventKind.GroupOn:
              DiagnosticLog.Debug(this.Controller.debugEnabled, "PhilipsHue/EventstreamListener", method, "Group {0} turned on at {1}", e.GetResourceId(), e.GetCreationTime());
              this.Controller.RaiseGroupSwitched(e.GetResourceId(), true);
              break;

            case HueEventKind.GroupOff:
              DiagnosticLog.Debug(this.Controller.debugEnabled, "PhilipsHue/EventstreamListener", method, "Group {0} turned off at {1}", e.GetResourceId(), e.GetCreationTime());
              this.Controller.RaiseGroupSwitched(e.GetResourceId(), false);
              break;

            case HueEventKind.GroupBrightness:
              DiagnosticLog.Debug(this.Controller.debugEnabled, "PhilipsHue/EventstreamListener", method, "Group {0} brightness set to {1} at {2}", e.GetResourceId(), e.GetValues()[0], e.GetCreationTime());
              this.Controller.RaiseGroupBrightnessChanged(e.GetResourceId(), e.GetValues()[0]);
              break;

            case HueEventKind.SensorEnabled:
              DiagnosticLog.Debug(this.Controller.debugEnabled, "PhilipsHue/EventstreamListener", method, "Sensor with Rid {0} enabled at {1}", e.GetResourceId(), e.GetCreationTime());
              this.Controller.RaiseSensorEnabledChanged(e.GetResourceId(), true);
              break;

            case HueEventKind.SensorDisabled:
              DiagnosticLog.Debug(this.Controller.debugEnabled, "PhilipsHue/EventstreamListener", method, "Sensor with Rid {0} disabled at {1}", e.GetResourceId(), e.GetCreationTime());
              this.Controller.RaiseSensorEnabledChanged(e.GetResourceId(), false);
              break;

            case HueEventKind.MotionDetected:
              DiagnosticLog.Debug(this.Controller.debugEnabled, "PhilipsHue/EventstreamListener", method, "Sensor with Rid {0} detected motion at {1}", e.GetResourceId(), e.GetCreationTime());
              this.Controller.RaiseMotionDetected(e.GetResourceId());
              break;

            case HueEventKind.LightLevel:
              DiagnosticLog.Debug(this.Controller.debugEnabled, "PhilipsHue/EventstreamListener", method, "Sensor with Rid {0} triggered by a light level of {1} at {2}", e.GetResourceId(), e.GetValues()[0], e.GetCreationTime());
              // The light level is cast to Int32 before it is passed on.
              this.Controller.RaiseLightLevelChanged(e.GetResourceId(), (Int32)e.GetValues()[0]);
              break;

            case HueEventKind.Temperature:
              DiagnosticLog.Debug(this.Controller.debugEnabled, "PhilipsHue/EventstreamListener", method, "Sensor Rid {0} reported a temperature of {1} at {2}", e.GetResourceId(), e.GetValues()[0], e.GetCreationTime());
              this.Controller.RaiseSensorTemperatureUpdated(e.GetResourceId(), e.GetValues()[0]);
              break;

            case HueEventKind.SceneSet:
              DiagnosticLog.Debug(this.Controller.debugEnabled, "PhilipsHue/EventstreamListener", method, "Scene {0} set at {1}", e.GetResourceId(), e.GetCreationTime());
              // Only the resource id of the scene is forwarded; no values are read.
              this.Controller.RaiseGroupSceneChanged(e.GetResourceId());
              break;

            case HueEventKind.DevicePower:
              // The first value is the battery level, and the resource id identifies the device.
              DiagnosticLog.Debug(this.Controller.debugEnabled, "PhilipsHue/EventstreamListener", method, "Battery level of {0} for device {1}", e.GetValues()[0], e.GetResourceId());
              this.Controller.RaiseBatteryLevelUpdated(e.GetResourceId(), (Int32)e.GetValues()[0]);
              break;

            case HueEventKind.Contact:
              DiagnosticLog.Debug(this.Controller.debugEnabled, "PhilipsHue/EventstreamListener", method, "Contact for device {0}", e.GetResourceId());
              // Contact and NoContact both call RaiseContactUpdated, with true and false
              // respectively.
              this.Controller.RaiseContactUpdated(e.GetResourceId(), true);
              break;

            case HueEventKind.NoContact:
              DiagnosticLog.Debug(this.Controller.debugEnabled, "PhilipsHue/EventstreamListener", method, "No Contact for device {0}", e.GetResourceId());
              this.Controller.RaiseContactUpdated(e.GetResourceId(), false);
              break;

            // Group colour and group temperature events are not handled; like any unknown kind,
            // they fall through to the default branch and are logged as errors.
            case HueEventKind.GroupColour:
            case HueEventKind.GroupTemp:
            default:
              DiagnosticLog.Error("PhilipsHue/EventstreamListener", method, "Process Events failed - Event type [{0}] not provided for.", e.GetEventKind());
              break;
          }
        }
        catch (Exception ex)
        {
          // Catches errors such as a GetValues result with too few entries, and the loop then
          // moves on to the next event.
          DiagnosticLog.Error("PhilipsHue/EventstreamListener", method, "Process Events failed - {0}", ex.Message);
        }
      }
    }

    /// <summary>
    /// Event listener method to Dispose of the listener and all associated connections.
    /// </summary>
    public void Dispose()
    {
      // The flag is cleared before the client is aborted, so the loop exits instead of sending a
      // new request once the current one ends.
      this.listening = false;
      if (this.http != null)
      {
        // The current request is aborted before the client is disposed.
        this.http.Abort();
        this.http.Dispose();
        // Setting the field to null makes any later call to Dispose skip this block.
        this.http = null;
      }
    }
  }
}
