/*
 * Event data carrying one device's state and sensor readings, with every field, including on and
 * enabled flags, held as ushort rather than bool, plus a matching handler delegate.
 */
using System;

namespace Zenvatix.SimplSharp.PhilipsHue.SPlus
{
    public class SPlusDeviceEventArgs : EventArgs
    {
        public ushort IsOn;
        public ushort IsEnabled;
        public ushort Brightness;
        public ushort TempK;
        public ushort Hue;
        public ushort Saturation;
        public ushort LightLevel;
        public ushort SensorTemp;
        public ushort BatteryLevel;
        public ushort HasContact;
    }

    public delegate void SPlusDeviceEventHandler(object sender, SPlusDeviceEventArgs args);
}
