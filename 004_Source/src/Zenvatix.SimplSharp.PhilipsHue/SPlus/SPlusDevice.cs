/*
 * Wraps one pelvaVia device chosen by a numeric type code and exposes it through ushort and
 * SimplSharpString methods and events. Initialise must run first, because it creates the device
 * and stores the code that every later method checks. Commands go down: each Set method casts the
 * device to an interface and forwards the call only for allowed codes. State goes up: the public
 * Changed and Updated methods build SPlusDeviceEventArgs and raise the matching event when a
 * handler is attached.
 */
using Crestron.SimplSharp;

namespace Zenvatix.SimplSharp.PhilipsHue.SPlus
{ 
    public class SPlusDevice
    {
        /// <summary>
        /// Set only in Initialise; Refresh, GetState and every Set method use it, so they need
        /// Initialise to have run.
        /// </summary>
        pelvaVia.HueDeviceBase device;
        /// <summary>
        /// Type code: 0 light, 1 grouped light, 2 sensor, as the switch in Initialise marks them.
        /// It is 0 until Initialise stores a value.
        /// </summary>
        ushort deviceType;

        public void Initialise(SimplSharpString deviceName, ushort deviceType)
        {
            this.deviceType = deviceType;

            // Codes 0 and 1 both build a LightController, so only the stored code tells them
            // apart: a grouped light gets on and off only, while code 0 also gets brightness,
            // colour and transition time.
            switch(this.deviceType)
            {
                case 0:     //Light
                    device = new pelvaVia.LightController();
                    break;
                case 1:     //GroupedLight
                    device = new pelvaVia.LightController();
                    break;
                case 2:     //Sensor
                    device = new pelvaVia.MultiSensor();
                    break;
            }
            
            // The device gets this wrapper along with the name, so it holds a reference back to
            // it.
            device.Initialise(this,deviceName.ToString());
        }

        /// <summary>
        /// Returns 1 and asks for the current state straight away when the device's Refresh with
        /// the parent bridge id returns true. Otherwise it returns 0 and requests nothing.
        /// </summary>
        public ushort Refresh(SimplSharpString parentBridgeId)
        {
            if (device.Refresh(parentBridgeId.ToString()))
            {
                GetState();
                return 1;
            }
                
            return 0;
        }

        public void GetState()
        {
            device.RequestState();
        }

        #region Light Subscribers / Send functions
        /// <summary>
        /// Codes 0 and 1 accept on and off; for a sensor the call does nothing.
        /// </summary>
        public void SetOn()
        {
            if (deviceType == 0 || deviceType == 1)
            {
                ((pelvaVia.IDeviceControl)device).SwitchOn();
            }
        }

        public void SetOff()
        {
            if (deviceType == 0 || deviceType == 1)
            {
                ((pelvaVia.IDeviceControl)device).SwitchOff();
            }
        }

        /// <summary>
        /// Only code 0 takes transition time, brightness, colour and colour temperature; for
        /// grouped lights and sensors these calls do nothing.
        /// </summary>
        public void SetDurationTime(ushort duration)
        {
            if (deviceType == 0)
            {
                ((pelvaVia.IDeviceControl)device).SetTransitionTime(duration);
            }
        }

        public void SetBrightness(ushort brightness)
        {
            if (deviceType == 0)
            {
                ((pelvaVia.IDeviceControl)device).SetBrightness(brightness);
            }
        }

        public void SetColour(ushort brightness, ushort hue, ushort saturation)
        {
            if (deviceType == 0)
            {
                ((pelvaVia.IDeviceControl)device).SetColour(brightness, hue, saturation);
            }
        }

        public void SetColourTempK(ushort brightness, ushort tempK)
        {
            if (deviceType == 0)
            {
                ((pelvaVia.IDeviceControl)device).SetColourTemp(brightness, tempK);
            }
        }

        public event SPlusDeviceEventHandler LightSwitch;

        /// <summary>
        /// The event fields are ushort, so the bool becomes IsOn 1 or 0. Nothing is raised for a
        /// sensor or when no handler is attached.
        /// </summary>
        public void LightSwitched(bool isOn)
        {
            if (deviceType == 0 || deviceType == 1)
            {
                if (LightSwitch != null)
                {
                    SPlusDeviceEventArgs arg = new SPlusDeviceEventArgs();

                    if (isOn)
                        arg.IsOn = 1;
                    else
                        arg.IsOn = 0;

                    LightSwitch(this, arg);
                }
            }
        }

        public event SPlusDeviceEventHandler LightBrightness;

        public void LightBrightnessChanged(ushort value)
        {
            if (deviceType == 0)
            {
                if (LightBrightness != null)
                {
                    SPlusDeviceEventArgs arg = new SPlusDeviceEventArgs() { Brightness = value };
                    LightBrightness(this, arg);
                }
            }
        }

        public event SPlusDeviceEventHandler LightColour;

        /// <summary>
        /// The temp argument goes into the TempK field, so one colour event carries temperature,
        /// hue and saturation together.
        /// </summary>
        public void LightColourChanged(ushort temp, ushort hue, ushort saturation)
        {
            if (deviceType == 0)
            {
                if (LightColour != null)
                {
                    SPlusDeviceEventArgs arg = new SPlusDeviceEventArgs() { TempK = temp, Hue = hue, Saturation = saturation };
                    LightColour(this, arg);
                }
            }
        }

        public event SPlusDeviceEventHandler LightTemp;

        public void LightTempChanged(ushort temp)
        {
            if (deviceType == 0)
            {
                if (LightTemp != null)
                {
                    SPlusDeviceEventArgs arg = new SPlusDeviceEventArgs() { TempK = temp };
                    LightTemp(this, arg);
                }
            }
        }
        #endregion

        #region Sensor Subscribers
        /// <summary>
        /// Enabling and disabling a sensor uses the IBridgeListener SwitchOn and SwitchOff calls
        /// and acts only for code 2.
        /// </summary>
        public void SetEnabled()
        {
            if (deviceType == 2)
            {
                ((pelvaVia.IBridgeListener)device).SwitchOn();
            }
        }

        public void SetDisabled()
        {
            if (deviceType == 2)
            {
                ((pelvaVia.IBridgeListener)device).SwitchOff();
            }
        }

        public event SPlusDeviceEventHandler MotionDetected;

        public void MotionSensorTriggered()
        {
            if (deviceType == 2)
            {
                if (MotionDetected != null)
                {
                    // The event args are null here, so a motion handler has no fields to read.
                    MotionDetected(this, null);
                }
            }
        }

        public event SPlusDeviceEventHandler SensorEnabledChanged;

        /// <summary>
        /// The bool becomes IsEnabled 1 or 0, in the same way LightSwitched sets IsOn.
        /// </summary>
        public void SensorIsEnabled(bool isEnabled)
        {
            if (deviceType == 2)
            {
                if (SensorEnabledChanged != null)
                {
                    SPlusDeviceEventArgs arg = new SPlusDeviceEventArgs();

                    if (isEnabled)
                        arg.IsEnabled = 1;
                    else
                        arg.IsEnabled = 0;

                    SensorEnabledChanged(this, arg);
                }
            }
        }

        public event SPlusDeviceEventHandler LightLevel;

        public void LightLevelChanged(ushort lightLevel)
        {
            if (deviceType == 2)
            {
                if (LightLevel != null)
                {
                    SPlusDeviceEventArgs arg = new SPlusDeviceEventArgs() { LightLevel = lightLevel };
                    LightLevel(this, arg);
                }
            }
        }

        public event SPlusDeviceEventHandler SensorTemp;

        public void SensorTempUpdated(ushort temp)
        {
            if (deviceType == 2)
            {
                if (SensorTemp != null)
                {
                    SPlusDeviceEventArgs arg = new SPlusDeviceEventArgs() { SensorTemp = temp };
                    SensorTemp(this, arg);
                }
            }
        }

        public event SPlusDeviceEventHandler SensorContact;

        public void SensorContactUpdated(bool contact)
        {
            if (deviceType == 2)
            {
                if (SensorContact != null)
                {
                    // The conditional gives an int, so the cast is needed to store 1 or 0 in the
                    // ushort HasContact.
                    SPlusDeviceEventArgs arg = new SPlusDeviceEventArgs() { HasContact = (ushort) (contact?1:0) };
                    SensorContact(this, arg);
                }
            }
        }

        public event SPlusDeviceEventHandler BatteryLevel;

        /// <summary>
        /// This method checks no type code, so battery level reaches subscribers for every device
        /// type.
        /// </summary>
        public void BatteryLevelUpdated(ushort level)
        {
            if (BatteryLevel != null)
            {
                SPlusDeviceEventArgs arg = new SPlusDeviceEventArgs() { BatteryLevel = level };
                BatteryLevel(this, arg);
            }
        }
        #endregion
    }
}
