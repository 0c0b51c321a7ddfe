/*
 * Connects one device object to a control program's signals: digital, analog and string inputs
 * become calls on G_DEVICE, and events that G_DEVICE raises are written back to digital and analog
 * outputs. LogosSplusInitialize builds every signal and registers the input handlers,
 * LogosSimplSharpInitialize creates G_DEVICE, and FunctionMain subscribes ten device event
 * handlers before calling Initialise with the name and type parameters. The three mode inputs
 * SETBRIGHTNESS, SETCOLOURTEMPK and SETCOLOUR gate one another: a push acts only while the other
 * two are low, and analog changes are forwarded only while exactly one of them is held high. The
 * fixed DEVICETYPE parameter decides which feedback outputs most device events may update. A new
 * BRIDGEID$ string triggers Refresh, and its result drives ISREGISTERED.
 */
using System;
using Amib.Threading.Internal;
using Crestron.SimplSharp;
using Crestron.Logos.SplusLibrary;
using Crestron.Logos.SplusObjects;
using Zenvatix.SimplSharp.PhilipsHue.SPlus;

namespace UserModule_PHILIPS_HUE_DEVICE__ZENVATIX__V4_02
{
    /// <summary>
    /// Each instance owns its own signals and its own G_DEVICE. Only the critical section below is
    /// shared between instances.
    /// </summary>
    public class UserModuleClass_PHILIPS_HUE_DEVICE__ZENVATIX__V4_02 : SplusObject
    {
        /// <summary>
        /// Static, so one lock is shared by every instance of this module. It is held only in
        /// FunctionMain, around each single event subscription, so instances starting at the same
        /// time add their handlers to G_DEVICE one at a time.
        /// </summary>
        private static CCriticalSection g_criticalSection = new CCriticalSection();

        /// <summary>
        /// Signal index constants. Digital inputs and digital outputs are numbered separately and
        /// both start at 0, so GETSTATE and ISREGISTERED both use 0 without clashing. Each value is
        /// used twice in LogosSplusInitialize: once to construct the signal and once as its key in
        /// the matching list. Changing a value therefore moves that signal to a different slot.
        /// </summary>
        private const uint GETSTATE__DigitalInput__ = 0u;
        private const uint ISREGISTERED__DigitalOutput__ = 0u;
        private const uint ONOFF__DigitalInput__ = 1u;
        private const uint SETON__DigitalInput__ = 2u;
        private const uint SETOFF__DigitalInput__ = 3u;
        private const uint ISON__DigitalOutput__ = 1u;
        private const uint ISOFF__DigitalOutput__ = 2u;
        private const uint ENABLEDDISABLED__DigitalInput__ = 4u;
        private const uint SETENABLED__DigitalInput__ = 5u;
        private const uint SETDISABLED__DigitalInput__ = 6u;
        private const uint ISENABLED__DigitalOutput__ = 3u;
        private const uint ISDISABLED__DigitalOutput__ = 4u;
        private const uint MOTIONDETECTED__DigitalOutput__ = 5u;
        private const uint SETBRIGHTNESS__DigitalInput__ = 7u;
        private const uint SETCOLOURTEMPK__DigitalInput__ = 8u;
        private const uint SETCOLOUR__DigitalInput__ = 9u;
        private const uint HASCONTACT__DigitalOutput__ = 6u;
        private const uint NOCONTACT__DigitalOutput__ = 7u;
        /// <summary>
        /// Analog inputs use 0 to 4 here, and the string input BRIDGEID$ takes 5 from the same
        /// numbering. A new analog input must therefore not reuse 5.
        /// </summary>
        private const uint BRIGHTNESS__POUND____AnalogSerialInput__ = 0u;
        private const uint FADETIME100MS__POUND____AnalogSerialInput__ = 1u;
        /// <summary>
        /// Analog outputs have their own numbering from 0 to 6, separate from the inputs.
        /// </summary>
        private const uint BRIGHTNESSFB__POUND____AnalogSerialOutput__ = 0u;
        private const uint COLOURTEMPK__POUND____AnalogSerialInput__ = 2u;
        private const uint COLOURTEMPKFB__POUND____AnalogSerialOutput__ = 1u;
        private const uint HUE__POUND____AnalogSerialInput__ = 3u;
        private const uint SATURATION__POUND____AnalogSerialInput__ = 4u;
        private const uint HUEFB__POUND____AnalogSerialOutput__ = 2u;
        private const uint SATURATIONFB__POUND____AnalogSerialOutput__ = 3u;
        private const uint LIGHTLEVEL__POUND____AnalogSerialOutput__ = 4u;
        private const uint SENSORTEMP__POUND____AnalogSerialOutput__ = 5u;
        private const uint BATTERYLEVEL__POUND____AnalogSerialOutput__ = 6u;
        private const uint BRIDGEID__DOLLAR____AnalogSerialInput__ = 5u;
        /// <summary>
        /// The two parameters use indices 10 and 11, above every input index.
        /// </summary>
        private const uint DEVICENAME__Parameter__ = 10u;
        private const uint DEVICETYPE__Parameter__ = 11u;

        /// <summary>
        /// Every signal field below stays null until LogosSplusInitialize assigns it. Handlers read
        /// these fields, so they only work after that method has run.
        /// </summary>
        private DigitalInput GETSTATE;
        private DigitalOutput ISREGISTERED;
        private DigitalInput ONOFF;
        private DigitalInput SETON;
        private DigitalInput SETOFF;
        private DigitalOutput ISON;
        private DigitalOutput ISOFF;
        private DigitalInput ENABLEDDISABLED;
        private DigitalInput SETENABLED;
        private DigitalInput SETDISABLED;
        private DigitalOutput ISENABLED;
        private DigitalOutput ISDISABLED;
        private DigitalOutput MOTIONDETECTED;
        private DigitalInput SETBRIGHTNESS;
        private DigitalInput SETCOLOURTEMPK;
        private DigitalInput SETCOLOUR;
        private DigitalOutput HASCONTACT;
        private DigitalOutput NOCONTACT;
        private AnalogInput BRIGHTNESS__POUND__;
        private AnalogInput FADETIME100MS__POUND__;
        private AnalogOutput BRIGHTNESSFB__POUND__;
        private AnalogInput COLOURTEMPK__POUND__;
        private AnalogOutput COLOURTEMPKFB__POUND__;
        private AnalogInput HUE__POUND__;
        private AnalogInput SATURATION__POUND__;
        private AnalogOutput HUEFB__POUND__;
        private AnalogOutput SATURATIONFB__POUND__;
        private AnalogOutput LIGHTLEVEL__POUND__;
        private AnalogOutput SENSORTEMP__POUND__;
        private AnalogOutput BATTERYLEVEL__POUND__;
        private StringInput BRIDGEID__DOLLAR__;
        private StringParameter DEVICENAME;
        private UShortParameter DEVICETYPE;
        /// <summary>
        /// Created in LogosSimplSharpInitialize. Every handler and FunctionMain call members on it
        /// without a null check.
        /// </summary>
        private SPlusDevice G_DEVICE;
        /// <summary>
        /// Empty storage structure. It is created first in LogosSplusInitialize and then handed to
        /// the base class through NVRAM.
        /// </summary>
        private SplusNVRAM _SplusNVRAM;

        /// <summary>
        /// Runs on each change of the BRIDGEID$ string. It is the only place that can set
        /// ISREGISTERED after FunctionMain clears it.
        /// </summary>
        private object BRIDGEID__DOLLAR___OnChange_0(object __EventInfo__)
        {
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                try
                {
                    // Every input handler follows the same pattern: it starts its execution
                    // context from the event args, and in the finally block it passes those same
                    // args to ObjectFinallyHandler. The start and finish calls stay paired even
                    // when the body throws.
                    SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                    __context__.SourceCodeLine = 138;
                    // The bridge id is converted to a plain string and passed to Refresh.
                    // Refresh's result, cast to int, becomes the ISREGISTERED level. Each new
                    // bridge string therefore re-evaluates registration rather than latching an
                    // earlier result.
                    ISREGISTERED.Value = (int)G_DEVICE.Refresh(((CrestronString)BRIDGEID__DOLLAR__).ToSimplSharpString());
                }
                catch (Exception e)
                {
                    // An exception from the device call goes to ObjectCatchHandler instead of
                    // escaping into the input dispatcher. The finally block below still runs.
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler(__SignalEventArg__);
            }
            return this;
        }

        /// <summary>
        /// A rising edge on GETSTATE asks the device for its state. Any answer comes back through
        /// the device events subscribed in FunctionMain, not through a return value.
        /// </summary>
        private object GETSTATE_OnPush_1(object __EventInfo__)
        {
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                try
                {
                    SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                    __context__.SourceCodeLine = 143;
                    G_DEVICE.GetState();
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler(__SignalEventArg__);
            }
            return this;
        }

        /// <summary>
        /// ONOFF is level-driven: the push calls SetOn, and the release handler below calls SetOff.
        /// Holding the input high keeps the on command as the last one sent, and dropping it sends
        /// off.
        /// </summary>
        private object ONOFF_OnPush_2(object __EventInfo__)
        {
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                try
                {
                    SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                    __context__.SourceCodeLine = 149;
                    G_DEVICE.SetOn();
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler(__SignalEventArg__);
            }
            return this;
        }

        /// <summary>
        /// Release half of ONOFF. It fires on every falling edge, even if SETON or SETOFF sent a
        /// different command while ONOFF was held.
        /// </summary>
        private object ONOFF_OnRelease_3(object __EventInfo__)
        {
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                try
                {
                    SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                    __context__.SourceCodeLine = 154;
                    G_DEVICE.SetOff();
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler(__SignalEventArg__);
            }
            return this;
        }

        /// <summary>
        /// A momentary on command, independent of ONOFF. No release handler is registered for
        /// SETON.
        /// </summary>
        private object SETON_OnPush_4(object __EventInfo__)
        {
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                try
                {
                    SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                    __context__.SourceCodeLine = 159;
                    G_DEVICE.SetOn();
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler(__SignalEventArg__);
            }
            return this;
        }

        /// <summary>
        /// A momentary off command. Like SETON, it does nothing on release.
        /// </summary>
        private object SETOFF_OnPush_5(object __EventInfo__)
        {
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                try
                {
                    SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                    __context__.SourceCodeLine = 164;
                    G_DEVICE.SetOff();
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler(__SignalEventArg__);
            }
            return this;
        }

        /// <summary>
        /// A push on SETBRIGHTNESS sends the current BRIGHTNESS# value once, but only when neither
        /// of the other two mode inputs is high.
        /// </summary>
        private object SETBRIGHTNESS_OnPush_6(object __EventInfo__)
        {
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                try
                {
                    SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                    __context__.SourceCodeLine = 169;
                    // The TestForTrue/BoolToInt wrappers only pass the boolean through. The test
                    // is true when SETCOLOURTEMPK and SETCOLOUR are both 0. Example: if SETCOLOUR
                    // is held high and SETBRIGHTNESS is pushed, nothing is sent.
                    if (Functions.TestForTrue(Functions.BoolToInt(Functions.TestForTrue(Functions.BoolToInt(SETCOLOURTEMPK.Value == 0)) && Functions.TestForTrue(Functions.BoolToInt(SETCOLOUR.Value == 0)))))
                    {
                        __context__.SourceCodeLine = 171;
                        G_DEVICE.SetBrightness(BRIGHTNESS__POUND__.UshortValue);
                    }
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler(__SignalEventArg__);
            }
            return this;
        }

        /// <summary>
        /// Push handler for the colour temperature mode. It is gated the same way, on SETBRIGHTNESS
        /// and SETCOLOUR being low.
        /// </summary>
        private object SETCOLOURTEMPK_OnPush_7(object __EventInfo__)
        {
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                try
                {
                    SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                    __context__.SourceCodeLine = 177;
                    if (Functions.TestForTrue(Functions.BoolToInt(Functions.TestForTrue(Functions.BoolToInt(SETBRIGHTNESS.Value == 0)) && Functions.TestForTrue(Functions.BoolToInt(SETCOLOUR.Value == 0)))))
                    {
                        __context__.SourceCodeLine = 179;
                        // Sends brightness together with colour temperature, so BRIGHTNESS# must
                        // already hold the wanted level when SETCOLOURTEMPK rises.
                        G_DEVICE.SetColourTempK(BRIGHTNESS__POUND__.UshortValue, COLOURTEMPK__POUND__.UshortValue);
                    }
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler(__SignalEventArg__);
            }
            return this;
        }

        /// <summary>
        /// Push handler for the colour mode. It acts only when SETBRIGHTNESS and SETCOLOURTEMPK are
        /// both low.
        /// </summary>
        private object SETCOLOUR_OnPush_8(object __EventInfo__)
        {
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                try
                {
                    SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                    __context__.SourceCodeLine = 185;
                    if (Functions.TestForTrue(Functions.BoolToInt(Functions.TestForTrue(Functions.BoolToInt(SETBRIGHTNESS.Value == 0)) && Functions.TestForTrue(Functions.BoolToInt(SETCOLOURTEMPK.Value == 0)))))
                    {
                        __context__.SourceCodeLine = 187;
                        // Sends brightness, hue and saturation in one call, taken from the three
                        // analog inputs at the moment of the push.
                        G_DEVICE.SetColour(BRIGHTNESS__POUND__.UshortValue, HUE__POUND__.UshortValue, SATURATION__POUND__.UshortValue);
                    }
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler(__SignalEventArg__);
            }
            return this;
        }

        /// <summary>
        /// One of three handlers on BRIGHTNESS# (with _11 and _12). Each one tests a different mode
        /// pattern, so at most one of them forwards a given change. This one needs SETBRIGHTNESS
        /// high and the other two low. Example: SETBRIGHTNESS held, BRIGHTNESS# changes to 500, so
        /// SetBrightness(500) runs, while _11 and _12 fail their tests.
        /// </summary>
        private object BRIGHTNESS__POUND___OnChange_9(object __EventInfo__)
        {
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                try
                {
                    SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                    __context__.SourceCodeLine = 194;
                    // Requires exactly SETBRIGHTNESS = 1, SETCOLOURTEMPK = 0 and SETCOLOUR = 0. If
                    // two modes are held at once, all three analog handlers skip, and so do the
                    // push handlers.
                    if (Functions.TestForTrue(Functions.BoolToInt(Functions.TestForTrue(Functions.BoolToInt(Functions.TestForTrue(Functions.BoolToInt(SETBRIGHTNESS.Value == 1)) && Functions.TestForTrue(Functions.BoolToInt(SETCOLOURTEMPK.Value == 0)))) && Functions.TestForTrue(Functions.BoolToInt(SETCOLOUR.Value == 0)))))
                    {
                        __context__.SourceCodeLine = 196;
                        G_DEVICE.SetBrightness(BRIGHTNESS__POUND__.UshortValue);
                    }
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler(__SignalEventArg__);
            }
            return this;
        }

        /// <summary>
        /// Fade time is forwarded on every change, with no mode check, unlike the brightness and
        /// colour inputs.
        /// </summary>
        private object FADETIME100MS__POUND___OnChange_10(object __EventInfo__)
        {
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                try
                {
                    SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                    __context__.SourceCodeLine = 202;
                    G_DEVICE.SetDurationTime(FADETIME100MS__POUND__.UshortValue);
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler(__SignalEventArg__);
            }
            return this;
        }

        /// <summary>
        /// Subscribed to both BRIGHTNESS# and COLOURTEMPK#. A change on either input resends the
        /// pair, but only while SETCOLOURTEMPK alone is held high.
        /// </summary>
        private object BRIGHTNESS__POUND___OnChange_11(object __EventInfo__)
        {
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                try
                {
                    SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                    __context__.SourceCodeLine = 208;
                    // Example: SETCOLOURTEMPK = 1 and the other two are 0, and COLOURTEMPK#
                    // changes to 3000. The test passes and SetColourTempK(current brightness,
                    // 3000) runs. With SETBRIGHTNESS also high, nothing is sent.
                    if (Functions.TestForTrue(Functions.BoolToInt(Functions.TestForTrue(Functions.BoolToInt(Functions.TestForTrue(Functions.BoolToInt(SETBRIGHTNESS.Value == 0)) && Functions.TestForTrue(Functions.BoolToInt(SETCOLOURTEMPK.Value == 1)))) && Functions.TestForTrue(Functions.BoolToInt(SETCOLOUR.Value == 0)))))
                    {
                        __context__.SourceCodeLine = 210;
                        G_DEVICE.SetColourTempK(BRIGHTNESS__POUND__.UshortValue, COLOURTEMPK__POUND__.UshortValue);
                    }
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler(__SignalEventArg__);
            }
            return this;
        }

        /// <summary>
        /// Subscribed to BRIGHTNESS#, HUE# and SATURATION#. Any of the three resends all three
        /// values while SETCOLOUR alone is held high.
        /// </summary>
        private object BRIGHTNESS__POUND___OnChange_12(object __EventInfo__)
        {
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                try
                {
                    SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                    __context__.SourceCodeLine = 217;
                    // Example: SETCOLOUR = 1 and the others are 0, and HUE# changes to 20000.
                    // SetColour(brightness, 20000, current saturation) runs. Adjusting hue and
                    // saturation one after the other therefore sends two commands.
                    if (Functions.TestForTrue(Functions.BoolToInt(Functions.TestForTrue(Functions.BoolToInt(Functions.TestForTrue(Functions.BoolToInt(SETBRIGHTNESS.Value == 0)) && Functions.TestForTrue(Functions.BoolToInt(SETCOLOURTEMPK.Value == 0)))) && Functions.TestForTrue(Functions.BoolToInt(SETCOLOUR.Value == 1)))))
                    {
                        __context__.SourceCodeLine = 219;
                        G_DEVICE.SetColour(BRIGHTNESS__POUND__.UshortValue, HUE__POUND__.UshortValue, SATURATION__POUND__.UshortValue);
                    }
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler(__SignalEventArg__);
            }
            return this;
        }

        /// <summary>
        /// ENABLEDDISABLED is level-driven like ONOFF: push enables, and the release handler below
        /// disables.
        /// </summary>
        private object ENABLEDDISABLED_OnPush_13(object __EventInfo__)
        {
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                try
                {
                    SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                    __context__.SourceCodeLine = 226;
                    G_DEVICE.SetEnabled();
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler(__SignalEventArg__);
            }
            return this;
        }

        /// <summary>
        /// Falling edge of ENABLEDDISABLED. It sends SetDisabled whatever SETENABLED or SETDISABLED
        /// did in the meantime.
        /// </summary>
        private object ENABLEDDISABLED_OnRelease_14(object __EventInfo__)
        {
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                try
                {
                    SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                    __context__.SourceCodeLine = 231;
                    G_DEVICE.SetDisabled();
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler(__SignalEventArg__);
            }
            return this;
        }

        /// <summary>
        /// Momentary enable, independent of the ENABLEDDISABLED level.
        /// </summary>
        private object SETENABLED_OnPush_15(object __EventInfo__)
        {
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                try
                {
                    SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                    __context__.SourceCodeLine = 236;
                    G_DEVICE.SetEnabled();
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler(__SignalEventArg__);
            }
            return this;
        }

        /// <summary>
        /// Momentary disable. It has no release handler.
        /// </summary>
        private object SETDISABLED_OnPush_16(object __EventInfo__)
        {
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                try
                {
                    SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                    __context__.SourceCodeLine = 241;
                    G_DEVICE.SetDisabled();
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler(__SignalEventArg__);
            }
            return this;
        }

        /// <summary>
        /// Device event handlers take the event's sender and args. They start a context with no
        /// event args and have only a finally block, with no catch. An exception thrown here
        /// reaches whatever raised the device event, after ObjectFinallyHandler has run.
        /// </summary>
        public void ONLIGHTSWITCH(object __sender__, SPlusDeviceEventArgs ARGS)
        {
            SPlusDevice SENDER = (SPlusDevice)__sender__;
            try
            {
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                __context__.SourceCodeLine = 246;
                // Switch feedback is applied only for DEVICETYPE 0 or 1. For any other type, ISON
                // and ISOFF keep their last levels.
                if (Functions.TestForTrue(Functions.BoolToInt(Functions.TestForTrue(Functions.BoolToInt(DEVICETYPE.Value == 0)) || Functions.TestForTrue(Functions.BoolToInt(DEVICETYPE.Value == 1)))))
                {
                    __context__.SourceCodeLine = 248;
                    // A positive IsOn counts as on, and zero counts as off. The two outputs are
                    // always written as complements, so exactly one of them is high after each
                    // event.
                    if (Functions.TestForTrue(Functions.BoolToInt(ARGS.IsOn > 0)))
                    {
                        __context__.SourceCodeLine = 250;
                        ISON.Value = 1;
                        __context__.SourceCodeLine = 251;
                        ISOFF.Value = 0;
                    }
                    else
                    {
                        __context__.SourceCodeLine = 255;
                        ISON.Value = 0;
                        __context__.SourceCodeLine = 256;
                        ISOFF.Value = 1;
                    }
                }
            }
            finally
            {
                ObjectFinallyHandler();
            }
        }

        /// <summary>
        /// Brightness feedback is copied only when DEVICETYPE is 0. Other types never move
        /// BRIGHTNESSFB#.
        /// </summary>
        public void ONLIGHTBRIGHTNESS(object __sender__, SPlusDeviceEventArgs ARGS)
        {
            SPlusDevice SENDER = (SPlusDevice)__sender__;
            try
            {
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                __context__.SourceCodeLine = 263;
                if (Functions.TestForTrue(Functions.BoolToInt(DEVICETYPE.Value == 0)))
                {
                    __context__.SourceCodeLine = 265;
                    BRIGHTNESSFB__POUND__.Value = ARGS.Brightness;
                }
            }
            finally
            {
                ObjectFinallyHandler();
            }
        }

        /// <summary>
        /// One colour event updates colour temperature, hue and saturation feedback together, and
        /// only for DEVICETYPE 0.
        /// </summary>
        public void ONLIGHTCOLOUR(object __sender__, SPlusDeviceEventArgs ARGS)
        {
            SPlusDevice SENDER = (SPlusDevice)__sender__;
            try
            {
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                __context__.SourceCodeLine = 271;
                if (Functions.TestForTrue(Functions.BoolToInt(DEVICETYPE.Value == 0)))
                {
                    __context__.SourceCodeLine = 273;
                    COLOURTEMPKFB__POUND__.Value = ARGS.TempK;
                    __context__.SourceCodeLine = 274;
                    HUEFB__POUND__.Value = ARGS.Hue;
                    __context__.SourceCodeLine = 275;
                    SATURATIONFB__POUND__.Value = ARGS.Saturation;
                }
            }
            finally
            {
                ObjectFinallyHandler();
            }
        }

        /// <summary>
        /// Updates only the colour temperature feedback. The hue and saturation outputs keep the
        /// values from the last colour event.
        /// </summary>
        public void ONLIGHTTEMP(object __sender__, SPlusDeviceEventArgs ARGS)
        {
            SPlusDevice SENDER = (SPlusDevice)__sender__;
            try
            {
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                __context__.SourceCodeLine = 281;
                if (Functions.TestForTrue(Functions.BoolToInt(DEVICETYPE.Value == 0)))
                {
                    __context__.SourceCodeLine = 283;
                    COLOURTEMPKFB__POUND__.Value = ARGS.TempK;
                }
            }
            finally
            {
                ObjectFinallyHandler();
            }
        }

        /// <summary>
        /// Motion feedback is applied only for DEVICETYPE 2.
        /// </summary>
        public void ONMOTIONDETECTED(object __sender__, SPlusDeviceEventArgs ARGS)
        {
            SPlusDevice SENDER = (SPlusDevice)__sender__;
            try
            {
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                __context__.SourceCodeLine = 289;
                if (Functions.TestForTrue(Functions.BoolToInt(DEVICETYPE.Value == 2)))
                {
                    __context__.SourceCodeLine = 291;
                    // The output is set high and then low within the same handler, giving a short
                    // pulse per event rather than a held level. Logic downstream must react to the
                    // rising edge.
                    MOTIONDETECTED.Value = 1;
                    __context__.SourceCodeLine = 292;
                    MOTIONDETECTED.Value = 0;
                }
            }
            finally
            {
                ObjectFinallyHandler();
            }
        }

        /// <summary>
        /// Enabled state is applied only for DEVICETYPE 2. Like the switch feedback, the two
        /// outputs are written as complements.
        /// </summary>
        public void ONSENSORENABLEDCHANGED(object __sender__, SPlusDeviceEventArgs ARGS)
        {
            SPlusDevice SENDER = (SPlusDevice)__sender__;
            try
            {
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                __context__.SourceCodeLine = 298;
                if (Functions.TestForTrue(Functions.BoolToInt(DEVICETYPE.Value == 2)))
                {
                    __context__.SourceCodeLine = 300;
                    if (Functions.TestForTrue(Functions.BoolToInt(ARGS.IsEnabled > 0)))
                    {
                        __context__.SourceCodeLine = 302;
                        ISENABLED.Value = 1;
                        __context__.SourceCodeLine = 303;
                        ISDISABLED.Value = 0;
                    }
                    else
                    {
                        __context__.SourceCodeLine = 307;
                        ISENABLED.Value = 0;
                        __context__.SourceCodeLine = 308;
                        ISDISABLED.Value = 1;
                    }
                }
            }
            finally
            {
                ObjectFinallyHandler();
            }
        }

        /// <summary>
        /// This handler has no DEVICETYPE check, so contact feedback is applied for every device
        /// type.
        /// </summary>
        public void ONSENSORCONTACTCHANGED(object __sender__, SPlusDeviceEventArgs ARGS)
        {
            SPlusDevice SENDER = (SPlusDevice)__sender__;
            try
            {
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                __context__.SourceCodeLine = 315;
                // Only HasContact equal to exactly 1 sets HASCONTACT. Any other value, including
                // 2, selects NOCONTACT.
                if (Functions.TestForTrue(Functions.BoolToInt(ARGS.HasContact == 1)))
                {
                    __context__.SourceCodeLine = 317;
                    HASCONTACT.Value = 1;
                    __context__.SourceCodeLine = 318;
                    NOCONTACT.Value = 0;
                }
                else
                {
                    __context__.SourceCodeLine = 322;
                    HASCONTACT.Value = 0;
                    __context__.SourceCodeLine = 323;
                    NOCONTACT.Value = 1;
                }
            }
            finally
            {
                ObjectFinallyHandler();
            }
        }

        /// <summary>
        /// Light level is copied only for DEVICETYPE 2.
        /// </summary>
        public void ONLIGHTLEVEL(object __sender__, SPlusDeviceEventArgs ARGS)
        {
            SPlusDevice SENDER = (SPlusDevice)__sender__;
            try
            {
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                __context__.SourceCodeLine = 329;
                if (Functions.TestForTrue(Functions.BoolToInt(DEVICETYPE.Value == 2)))
                {
                    __context__.SourceCodeLine = 331;
                    LIGHTLEVEL__POUND__.Value = ARGS.LightLevel;
                }
            }
            finally
            {
                ObjectFinallyHandler();
            }
        }

        /// <summary>
        /// Sensor temperature is copied only for DEVICETYPE 2. ONLIGHTTEMP is a separate event that
        /// writes a different output.
        /// </summary>
        public void ONSENSORTEMP(object __sender__, SPlusDeviceEventArgs ARGS)
        {
            SPlusDevice SENDER = (SPlusDevice)__sender__;
            try
            {
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                __context__.SourceCodeLine = 337;
                if (Functions.TestForTrue(Functions.BoolToInt(DEVICETYPE.Value == 2)))
                {
                    __context__.SourceCodeLine = 339;
                    SENSORTEMP__POUND__.Value = ARGS.SensorTemp;
                }
            }
            finally
            {
                ObjectFinallyHandler();
            }
        }

        /// <summary>
        /// Battery level has no DEVICETYPE check and is copied for any device that raises the
        /// event.
        /// </summary>
        public void ONBATTERYLEVEL(object __sender__, SPlusDeviceEventArgs ARGS)
        {
            SPlusDevice SENDER = (SPlusDevice)__sender__;
            try
            {
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                __context__.SourceCodeLine = 345;
                BATTERYLEVEL__POUND__.Value = ARGS.BatteryLevel;
            }
            finally
            {
                ObjectFinallyHandler();
            }
        }

        /// <summary>
        /// Start-up sequence. It clears the registration output, attaches every device event
        /// handler, and only then initialises the device, so that events raised from Initialise
        /// onward reach the outputs.
        /// </summary>
        public override object FunctionMain(object __obj__)
        {
            try
            {
                try
                {
                    // The main function uses its own start code and a finally handler without
                    // args, unlike the input handlers.
                    SplusExecutionContext __context__ = SplusFunctionMainStartCode();
                    __context__.SourceCodeLine = 354;
                    // Registration starts low. It only changes when a BRIDGEID$ change calls
                    // Refresh.
                    ISREGISTERED.Value = 0;
                    __context__.SourceCodeLine = 356;
                    try
                    {
                        // The shared lock is taken and released around each subscription
                        // separately, with Leave in a finally block so an exception cannot leave
                        // it held.
                        g_criticalSection.Enter();
                        G_DEVICE.LightSwitch += new SPlusDeviceEventHandler(ONLIGHTSWITCH);
                    }
                    finally
                    {
                        g_criticalSection.Leave();
                    }
                    __context__.SourceCodeLine = 357;
                    try
                    {
                        g_criticalSection.Enter();
                        G_DEVICE.LightBrightness += new SPlusDeviceEventHandler(ONLIGHTBRIGHTNESS);
                    }
                    finally
                    {
                        g_criticalSection.Leave();
                    }
                    __context__.SourceCodeLine = 358;
                    try
                    {
                        g_criticalSection.Enter();
                        G_DEVICE.LightColour += new SPlusDeviceEventHandler(ONLIGHTCOLOUR);
                    }
                    finally
                    {
                        g_criticalSection.Leave();
                    }
                    __context__.SourceCodeLine = 359;
                    try
                    {
                        g_criticalSection.Enter();
                        G_DEVICE.LightTemp += new SPlusDeviceEventHandler(ONLIGHTTEMP);
                    }
                    finally
                    {
                        g_criticalSection.Leave();
                    }
                    __context__.SourceCodeLine = 360;
                    try
                    {
                        g_criticalSection.Enter();
                        G_DEVICE.SensorEnabledChanged += new SPlusDeviceEventHandler(ONSENSORENABLEDCHANGED);
                    }
                    finally
                    {
                        g_criticalSection.Leave();
                    }
                    __context__.SourceCodeLine = 361;
                    try
                    {
                        g_criticalSection.Enter();
                        G_DEVICE.MotionDetected += new SPlusDeviceEventHandler(ONMOTIONDETECTED);
                    }
                    finally
                    {
                        g_criticalSection.Leave();
                    }
                    __context__.SourceCodeLine = 362;
                    try
                    {
                        g_criticalSection.Enter();
                        G_DEVICE.LightLevel += new SPlusDeviceEventHandler(ONLIGHTLEVEL);
                    }
                    finally
                    {
                        g_criticalSection.Leave();
                    }
                    __context__.SourceCodeLine = 363;
                    try
                    {
                        g_criticalSection.Enter();
                        G_DEVICE.SensorTemp += new SPlusDeviceEventHandler(ONSENSORTEMP);
                    }
                    finally
                    {
                        g_criticalSection.Leave();
                    }
                    __context__.SourceCodeLine = 364;
                    try
                    {
                        g_criticalSection.Enter();
                        G_DEVICE.BatteryLevel += new SPlusDeviceEventHandler(ONBATTERYLEVEL);
                    }
                    finally
                    {
                        g_criticalSection.Leave();
                    }
                    __context__.SourceCodeLine = 365;
                    try
                    {
                        g_criticalSection.Enter();
                        G_DEVICE.SensorContact += new SPlusDeviceEventHandler(ONSENSORCONTACTCHANGED);
                    }
                    finally
                    {
                        g_criticalSection.Leave();
                    }
                    __context__.SourceCodeLine = 367;
                    // Runs after all ten subscriptions. It passes the name parameter as a plain
                    // string together with the numeric type. If it throws, ObjectCatchHandler
                    // receives the exception; the handlers stay attached.
                    G_DEVICE.Initialise(((CrestronString)DEVICENAME).ToSimplSharpString(), DEVICETYPE.Value);
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler();
            }
            return __obj__;
        }

        /// <summary>
        /// Creates the storage structure, then each signal. Each signal is registered in its list
        /// under the same index it was built with, and input handlers are attached afterwards
        /// because they need the signal objects to exist.
        /// </summary>
        public override void LogosSplusInitialize()
        {
            _SplusNVRAM = new SplusNVRAM(this);

            GETSTATE = new DigitalInput(GETSTATE__DigitalInput__, this);
            m_DigitalInputList.Add(GETSTATE__DigitalInput__, GETSTATE);

            ONOFF = new DigitalInput(ONOFF__DigitalInput__, this);
            m_DigitalInputList.Add(ONOFF__DigitalInput__, ONOFF);

            SETON = new DigitalInput(SETON__DigitalInput__, this);
            m_DigitalInputList.Add(SETON__DigitalInput__, SETON);

            SETOFF = new DigitalInput(SETOFF__DigitalInput__, this);
            m_DigitalInputList.Add(SETOFF__DigitalInput__, SETOFF);

            ENABLEDDISABLED = new DigitalInput(ENABLEDDISABLED__DigitalInput__, this);
            m_DigitalInputList.Add(ENABLEDDISABLED__DigitalInput__, ENABLEDDISABLED);

            SETENABLED = new DigitalInput(SETENABLED__DigitalInput__, this);
            m_DigitalInputList.Add(SETENABLED__DigitalInput__, SETENABLED);

            SETDISABLED = new DigitalInput(SETDISABLED__DigitalInput__, this);
            m_DigitalInputList.Add(SETDISABLED__DigitalInput__, SETDISABLED);

            SETBRIGHTNESS = new DigitalInput(SETBRIGHTNESS__DigitalInput__, this);
            m_DigitalInputList.Add(SETBRIGHTNESS__DigitalInput__, SETBRIGHTNESS);

            SETCOLOURTEMPK = new DigitalInput(SETCOLOURTEMPK__DigitalInput__, this);
            m_DigitalInputList.Add(SETCOLOURTEMPK__DigitalInput__, SETCOLOURTEMPK);

            SETCOLOUR = new DigitalInput(SETCOLOUR__DigitalInput__, this);
            m_DigitalInputList.Add(SETCOLOUR__DigitalInput__, SETCOLOUR);

            ISREGISTERED = new DigitalOutput(ISREGISTERED__DigitalOutput__, this);
            m_DigitalOutputList.Add(ISREGISTERED__DigitalOutput__, ISREGISTERED);

            ISON = new DigitalOutput(ISON__DigitalOutput__, this);
            m_DigitalOutputList.Add(ISON__DigitalOutput__, ISON);

            ISOFF = new DigitalOutput(ISOFF__DigitalOutput__, this);
            m_DigitalOutputList.Add(ISOFF__DigitalOutput__, ISOFF);

            ISENABLED = new DigitalOutput(ISENABLED__DigitalOutput__, this);
            m_DigitalOutputList.Add(ISENABLED__DigitalOutput__, ISENABLED);

            ISDISABLED = new DigitalOutput(ISDISABLED__DigitalOutput__, this);
            m_DigitalOutputList.Add(ISDISABLED__DigitalOutput__, ISDISABLED);

            MOTIONDETECTED = new DigitalOutput(MOTIONDETECTED__DigitalOutput__, this);
            m_DigitalOutputList.Add(MOTIONDETECTED__DigitalOutput__, MOTIONDETECTED);

            HASCONTACT = new DigitalOutput(HASCONTACT__DigitalOutput__, this);
            m_DigitalOutputList.Add(HASCONTACT__DigitalOutput__, HASCONTACT);

            NOCONTACT = new DigitalOutput(NOCONTACT__DigitalOutput__, this);
            m_DigitalOutputList.Add(NOCONTACT__DigitalOutput__, NOCONTACT);

            BRIGHTNESS__POUND__ = new AnalogInput(BRIGHTNESS__POUND____AnalogSerialInput__, this);
            m_AnalogInputList.Add(BRIGHTNESS__POUND____AnalogSerialInput__, BRIGHTNESS__POUND__);

            FADETIME100MS__POUND__ = new AnalogInput(FADETIME100MS__POUND____AnalogSerialInput__, this);
            m_AnalogInputList.Add(FADETIME100MS__POUND____AnalogSerialInput__, FADETIME100MS__POUND__);

            COLOURTEMPK__POUND__ = new AnalogInput(COLOURTEMPK__POUND____AnalogSerialInput__, this);
            m_AnalogInputList.Add(COLOURTEMPK__POUND____AnalogSerialInput__, COLOURTEMPK__POUND__);

            HUE__POUND__ = new AnalogInput(HUE__POUND____AnalogSerialInput__, this);
            m_AnalogInputList.Add(HUE__POUND____AnalogSerialInput__, HUE__POUND__);

            SATURATION__POUND__ = new AnalogInput(SATURATION__POUND____AnalogSerialInput__, this);
            m_AnalogInputList.Add(SATURATION__POUND____AnalogSerialInput__, SATURATION__POUND__);

            BRIGHTNESSFB__POUND__ = new AnalogOutput(BRIGHTNESSFB__POUND____AnalogSerialOutput__, this);
            m_AnalogOutputList.Add(BRIGHTNESSFB__POUND____AnalogSerialOutput__, BRIGHTNESSFB__POUND__);

            COLOURTEMPKFB__POUND__ = new AnalogOutput(COLOURTEMPKFB__POUND____AnalogSerialOutput__, this);
            m_AnalogOutputList.Add(COLOURTEMPKFB__POUND____AnalogSerialOutput__, COLOURTEMPKFB__POUND__);

            HUEFB__POUND__ = new AnalogOutput(HUEFB__POUND____AnalogSerialOutput__, this);
            m_AnalogOutputList.Add(HUEFB__POUND____AnalogSerialOutput__, HUEFB__POUND__);

            SATURATIONFB__POUND__ = new AnalogOutput(SATURATIONFB__POUND____AnalogSerialOutput__, this);
            m_AnalogOutputList.Add(SATURATIONFB__POUND____AnalogSerialOutput__, SATURATIONFB__POUND__);

            LIGHTLEVEL__POUND__ = new AnalogOutput(LIGHTLEVEL__POUND____AnalogSerialOutput__, this);
            m_AnalogOutputList.Add(LIGHTLEVEL__POUND____AnalogSerialOutput__, LIGHTLEVEL__POUND__);

            SENSORTEMP__POUND__ = new AnalogOutput(SENSORTEMP__POUND____AnalogSerialOutput__, this);
            m_AnalogOutputList.Add(SENSORTEMP__POUND____AnalogSerialOutput__, SENSORTEMP__POUND__);

            BATTERYLEVEL__POUND__ = new AnalogOutput(BATTERYLEVEL__POUND____AnalogSerialOutput__, this);
            m_AnalogOutputList.Add(BATTERYLEVEL__POUND____AnalogSerialOutput__, BATTERYLEVEL__POUND__);

            // The string input is built with the same index numbering as the analog inputs and
            // goes into the string input list.
            BRIDGEID__DOLLAR__ = new StringInput(BRIDGEID__DOLLAR____AnalogSerialInput__, 100, this);
            m_StringInputList.Add(BRIDGEID__DOLLAR____AnalogSerialInput__, BRIDGEID__DOLLAR__);

            // Both parameters share one parameter list, keyed by 11 and 10.
            DEVICETYPE = new UShortParameter(DEVICETYPE__Parameter__, this);
            m_ParameterList.Add(DEVICETYPE__Parameter__, DEVICETYPE);

            DEVICENAME = new StringParameter(DEVICENAME__Parameter__, this);
            m_ParameterList.Add(DEVICENAME__Parameter__, DEVICENAME);

            // Each input event gets a wrapped handler. From here on, pushes, releases and changes
            // on these signals call the methods above.
            BRIDGEID__DOLLAR__.OnSerialChange.Add(new InputChangeHandlerWrapper(new SmartThreadSPLUSGLobalEventHandler(BRIDGEID__DOLLAR___OnChange_0), false));
            GETSTATE.OnDigitalPush.Add(new InputChangeHandlerWrapper(new SmartThreadSPLUSGLobalEventHandler(GETSTATE_OnPush_1), false));
            ONOFF.OnDigitalPush.Add(new InputChangeHandlerWrapper(new SmartThreadSPLUSGLobalEventHandler(ONOFF_OnPush_2), false));
            ONOFF.OnDigitalRelease.Add(new InputChangeHandlerWrapper(new SmartThreadSPLUSGLobalEventHandler(ONOFF_OnRelease_3), false));
            SETON.OnDigitalPush.Add(new InputChangeHandlerWrapper(new SmartThreadSPLUSGLobalEventHandler(SETON_OnPush_4), false));
            SETOFF.OnDigitalPush.Add(new InputChangeHandlerWrapper(new SmartThreadSPLUSGLobalEventHandler(SETOFF_OnPush_5), false));
            SETBRIGHTNESS.OnDigitalPush.Add(new InputChangeHandlerWrapper(new SmartThreadSPLUSGLobalEventHandler(SETBRIGHTNESS_OnPush_6), false));
            SETCOLOURTEMPK.OnDigitalPush.Add(new InputChangeHandlerWrapper(new SmartThreadSPLUSGLobalEventHandler(SETCOLOURTEMPK_OnPush_7), false));
            SETCOLOUR.OnDigitalPush.Add(new InputChangeHandlerWrapper(new SmartThreadSPLUSGLobalEventHandler(SETCOLOUR_OnPush_8), false));
            // Three wrappers go on BRIGHTNESS#'s change list (_9, _11, _12). Their mutually
            // exclusive mode tests decide which one acts.
            BRIGHTNESS__POUND__.OnAnalogChange.Add(new InputChangeHandlerWrapper(new SmartThreadSPLUSGLobalEventHandler(BRIGHTNESS__POUND___OnChange_9), false));
            FADETIME100MS__POUND__.OnAnalogChange.Add(new InputChangeHandlerWrapper(new SmartThreadSPLUSGLobalEventHandler(FADETIME100MS__POUND___OnChange_10), false));
            BRIGHTNESS__POUND__.OnAnalogChange.Add(new InputChangeHandlerWrapper(new SmartThreadSPLUSGLobalEventHandler(BRIGHTNESS__POUND___OnChange_11), false));
            // COLOURTEMPK# reuses the _11 handler, so a temperature change and a brightness change
            // follow the same mode check.
            COLOURTEMPK__POUND__.OnAnalogChange.Add(new InputChangeHandlerWrapper(new SmartThreadSPLUSGLobalEventHandler(BRIGHTNESS__POUND___OnChange_11), false));
            BRIGHTNESS__POUND__.OnAnalogChange.Add(new InputChangeHandlerWrapper(new SmartThreadSPLUSGLobalEventHandler(BRIGHTNESS__POUND___OnChange_12), false));
            // HUE# and SATURATION# reuse _12, so all three colour inputs share one mode test and
            // one SetColour call.
            HUE__POUND__.OnAnalogChange.Add(new InputChangeHandlerWrapper(new SmartThreadSPLUSGLobalEventHandler(BRIGHTNESS__POUND___OnChange_12), false));
            SATURATION__POUND__.OnAnalogChange.Add(new InputChangeHandlerWrapper(new SmartThreadSPLUSGLobalEventHandler(BRIGHTNESS__POUND___OnChange_12), false));
            // Both edges of ENABLEDDISABLED are handled, mirroring ONOFF's push and release pair.
            ENABLEDDISABLED.OnDigitalPush.Add(new InputChangeHandlerWrapper(new SmartThreadSPLUSGLobalEventHandler(ENABLEDDISABLED_OnPush_13), false));
            ENABLEDDISABLED.OnDigitalRelease.Add(new InputChangeHandlerWrapper(new SmartThreadSPLUSGLobalEventHandler(ENABLEDDISABLED_OnRelease_14), false));
            SETENABLED.OnDigitalPush.Add(new InputChangeHandlerWrapper(new SmartThreadSPLUSGLobalEventHandler(SETENABLED_OnPush_15), false));
            SETDISABLED.OnDigitalPush.Add(new InputChangeHandlerWrapper(new SmartThreadSPLUSGLobalEventHandler(SETDISABLED_OnPush_16), false));

            // The empty storage structure fills its attribute list and is then handed to the base
            // class.
            _SplusNVRAM.PopulateCustomAttributeList(true);

            NVRAM = _SplusNVRAM;
        }

        public override void LogosSimplSharpInitialize()
        {
            // The single device object for this instance. FunctionMain and every input handler use
            // it.
            G_DEVICE = new SPlusDevice();
        }

        /// <summary>
        /// Passes the instance name, reference id and encoding to the base class without any
        /// further setup. Signals and the device are created later by the two initialise overrides.
        /// </summary>
        public UserModuleClass_PHILIPS_HUE_DEVICE__ZENVATIX__V4_02(string InstanceName, string ReferenceID, CrestronStringEncoding nEncodingType) : base(InstanceName, ReferenceID, nEncodingType)
        {
        }
        // End of constructor
        public int IsNull(object obj)
        {
            // Returns 1 for null and 0 otherwise, an int flag rather than a bool.
            if (obj == null) return 1; else return 0;
        }

        /// <summary>
        /// A storage structure with no members. It exists only to be populated and assigned to
        /// NVRAM in LogosSplusInitialize.
        /// </summary>
        [SplusStructAttribute(-1, true, false)]
        public class SplusNVRAM : SplusStructureBase
        {
            public SplusNVRAM(SplusObject __caller__) : base(__caller__)
            {
            }
        }

        /// <summary>
        /// Wraps CEvent so that each bool result comes back as an int, 1 for true and 0 for false.
        /// </summary>
        public class __CEvent__ : CEvent
        {
            public __CEvent__()
            {
            }

            public void Close()
            {
                base.Close();
            }

            public int Reset()
            {
                // Example: if the base Reset returns true, this returns 1; if it returns false,
                // this returns 0.
                return base.Reset() ? 1 : 0;
            }

            public int Set()
            {
                return base.Set() ? 1 : 0;
            }

            public int Wait(int timeOutInMs)
            {
                // The timeout is passed straight through. A true result from the base Wait becomes
                // 1, and false becomes 0.
                return base.Wait(timeOutInMs) ? 1 : 0;
            }
        }

        /// <summary>
        /// Wraps CMutex in the same way. Close and ReleaseMutex pass straight through, and
        /// WaitForMutex turns its bool into 1 or 0.
        /// </summary>
        public class __CMutex__ : CMutex
        {
            public __CMutex__()
            {
            }

            public void Close()
            {
                base.Close();
            }

            public void ReleaseMutex()
            {
                base.ReleaseMutex();
            }

            public int WaitForMutex()
            {
                // Returns 1 when the base wait reports true, otherwise 0.
                return base.WaitForMutex() ? 1 : 0;
            }
        }
    }
}
