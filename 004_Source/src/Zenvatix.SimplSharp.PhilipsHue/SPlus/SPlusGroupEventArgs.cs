/*
 * Event data for a group's state as ushort values plus its scene name as a SimplSharpString, with
 * a matching handler delegate.
 */
using System;
using Crestron.SimplSharp;

namespace Zenvatix.SimplSharp.PhilipsHue.SPlus
{
    public class SPlusGroupEventArgs : EventArgs
    {
        public ushort IsOn;
        public ushort Brightness;
        public ushort Hue;
        public ushort Saturation;
        public ushort TempK;
        public SimplSharpString SceneName;
    }

    public delegate void SPlusGroupEventHandler(object sender, SPlusGroupEventArgs args);
}
