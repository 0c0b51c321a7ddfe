/*
 * Event data pairing a number with a scene name, plus the delegate that receives it.
 */
using System;
using Crestron.SimplSharp;

namespace Zenvatix.SimplSharp.PhilipsHue.SPlus
{
    public class SPlusSceneNameArgs : EventArgs
    {
        public ushort Num;
        public SimplSharpString SceneName;
    }

    public delegate void SPlusSceneNameHandler(object sender, SPlusSceneNameArgs args);
}
