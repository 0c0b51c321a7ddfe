/*
 * Declares the data holders, event-argument classes, delegates, enums and interfaces shared within
 * this namespace, all internal so only this assembly can use them. The classes carry fields and no
 * methods, and the interfaces only declare members. Event data travels as args objects handed to
 * delegates, some of which take only the args while others take the usual sender-plus-args pair.
 * Holder classes wrap a single delegate or flag in an object so several owners can share and
 * reassign the same reference.
 */
namespace pelvaVia
{
    using System;
    using System.Collections.Generic;

    // ##########################################################################
    internal sealed class ColourRgb
    {
        /// <summary>
        /// Channel values are plain ints; nothing in this class limits their range.
        /// </summary>
        public int Red;
        public int Green;
        public int Blue;
    }

    // ##########################################################################
    internal sealed class OnOffState
    {
        /// <summary>
        /// Pairs an enabled flag with a retry counter; nothing here limits or resets Retries.
        /// </summary>
        public bool Enabled;
        public int Retries;
    }

    // ##########################################################################
    internal delegate void ReadingEventHandler(ReadingEventArgs args);

    // ##########################################################################
    internal sealed class StateEventArgs : EventArgs
    {
        /// <summary>
        /// Sensor state uses native types (bool flags, an int light level, a double temperature),
        /// unlike the ushort fields of the SPlus event args.
        /// </summary>
        public string Id;
        public bool IsEnabled;
        public int LightLevel;
        public double Temperature;
        public bool HasContact;
    }

    // ##########################################################################
    internal sealed class ReadingEventArgs : EventArgs
    {
        /// <summary>
        /// Brightness is a double, and this class fixes no scale for it.
        /// </summary>
        public string Id;
        public bool IsOn;
        public double Brightness;
        public string SceneName;
    }

    // ##########################################################################
    internal delegate void StateEventHandler(StateEventArgs args);

    // ##########################################################################
    internal sealed class StateSubscription
    {
        /// <summary>
        /// Bundles a handler with four free-form strings; none of them is required or checked here.
        /// </summary>
        public StateEventHandler Handler;
        public string Key;
        public string Label;
        public string Value;
        public string Note;
    }

    // ##########################################################################
    // ##########################################################################
    internal enum HueEventKind
    {
        /// <summary>
        /// Many kinds come in on/off pairs, such as LightOn/LightOff and Contact/NoContact; values
        /// are default ordinals from 0, so inserting a member shifts every later value.
        /// </summary>
        LightOn, LightOff, LightBrightness, LightColour, LightTemp, GroupOn, GroupOff, GroupBrightness, GroupColour,
        GroupTemp, SceneSet, SensorEnabled, SensorDisabled, MotionDetected, LightLevel, Temperature, DevicePower,
        Contact, NoContact
    }

    // ##########################################################################
    internal enum LicenceStatus
    {
        /// <summary>
        /// Valid is first, so it equals 0 and is what an unassigned LicenceStatus field holds by
        /// default.
        /// </summary>
        Valid, LicenceInvalid, BadApiKey, InvalidProduct, LicenceExpired, LicenceRevoked, NoContact
    }

    // ##########################################################################
    internal sealed class ActiveFlag
    {
        /// <summary>
        /// A reference wrapper around one bool, so every holder of the same instance sees a change
        /// to the flag.
        /// </summary>
        public bool IsActive;
    }

    // ##########################################################################
    internal sealed class HandlerHolder
    {
        /// <summary>
        /// The field is null until assigned, and invoking it while null throws a
        /// NullReferenceException.
        /// </summary>
        public CodeEventHandler Handler;
    }

    // ##########################################################################
    internal interface IDeviceControl
    {
        /// <summary>
        /// All values are ushort; SetColour and SetColourTemp take brightness along with the colour
        /// so both change in one call.
        /// </summary>
        void SwitchOn();
        void SwitchOff();
        void SetTransitionTime(ushort duration);
        void SetBrightness(ushort brightness);
        void SetColour(ushort brightness, ushort hue, ushort saturation);
        void SetColourTemp(ushort brightness, ushort kelvin);
    }

    // ##########################################################################
    internal sealed class Link
    {
        /// <summary>
        /// GroupRid ties the item to a group by its id string.
        /// </summary>
        internal string Id;
        internal string Title;
        internal string GroupRid;
    }

    // ##########################################################################
    internal sealed class SceneEventArgs : EventArgs
    {
        /// <summary>
        /// Mirek is reciprocal megakelvin, so kelvin is 1,000,000 / Mirek, e.g. 250 gives 4000 K;
        /// ColourX and ColourY are a separate chromaticity pair.
        /// </summary>
        public string Id;
        public bool IsOn;
        public double Brightness;
        public double Mirek;
        public double ColourX;
        public double ColourY;
    }

    // ##########################################################################
    internal delegate void SceneEventHandler(SceneEventArgs args);

    // ##########################################################################
    internal sealed class CodeEventArgs : EventArgs
    {
        /// <summary>
        /// BatteryLevel is an int with no range enforced here.
        /// </summary>
        public string Id;
        public int BatteryLevel;
    }

    // ##########################################################################
    internal sealed class IdMaps
    {
        /// <summary>
        /// Static fields, so every caller shares one pair of maps; they are null until some code
        /// assigns them.
        /// </summary>
        internal static Dictionary<string, int> IdsByName;
        internal static Dictionary<string, int> IdsByAlias;
    }

    // ##########################################################################
    internal sealed class PollState
    {
        /// <summary>
        /// Tracks an attempt count alongside a connected flag; nothing here resets Attempts.
        /// </summary>
        public int Attempts;
        public bool IsConnected;
    }

    // ##########################################################################
    internal sealed class IntPair
    {
        public int Width;
        public int Height;
    }

    // ##########################################################################
    internal delegate void SceneEventCallback(object sender, SceneEventArgs args);

    // ##########################################################################
    internal enum HueCommand
    {
        /// <summary>
        /// Members are default ordinals from 0 in declaration order, so reordering them changes any
        /// stored or compared numeric value.
        /// </summary>
        LightState, LightBrightness, LightColour, LightColourTempK, GroupBrightness, GroupColour, GroupColourTempK,
        GroupScene, GroupState, SwitchLight, SwitchGroup, SwitchSensor, SensorState, RefreshScene, RecallScene,
        RecallSmartScene, BatteryState
    }

    // ##########################################################################
    internal sealed class LightInfo
    {
        /// <summary>
        /// Beside its own Id, holds separate ids for motion, light level, temperature, power and
        /// contact, so one entry can refer to several related resources.
        /// </summary>
        internal string Id;
        internal string MotionId;
        internal string LightLevelId;
        internal string TemperatureId;
        internal string DevicePowerId;
        internal string ContactId;
        internal string Name;
    }

    // ##########################################################################
    internal sealed class NamedItem
    {
        /// <summary>
        /// Kind and GroupRid are free strings, and this class does not check them.
        /// </summary>
        internal string Id;
        internal string Name;
        internal string Kind;
        internal string GroupRid;
    }

    // ##########################################################################
    internal sealed class SceneHolder
    {
        public SceneEventHandler Handler;
    }

    // ##########################################################################
    internal sealed class FourChannelValue
    {
        /// <summary>
        /// Same shape as ColourRgb with an added White channel; no ranges enforced.
        /// </summary>
        public int Red;
        public int Green;
        public int Blue;
        public int White;
    }

    // ##########################################################################
    internal sealed class ReadingHandlerHolder
    {
        public ReadingEventHandler Handler;
    }

    // ##########################################################################
    internal interface IBridgeListener
    {
        /// <summary>
        /// Same SwitchOn/SwitchOff signatures as IDeviceControl but a separate interface, so a type
        /// can offer switching without the dimming and colour members.
        /// </summary>
        void SwitchOn();
        void SwitchOff();
    }

    // ##########################################################################
    internal delegate void StateEventDispatch(object sender, StateEventArgs args);

    // ##########################################################################
    internal sealed class Record
    {
        /// <summary>
        /// LightId links the record to a light by its id string.
        /// </summary>
        internal string Id;
        internal string LightId;
        internal string Name;
    }

    // ##########################################################################
    internal sealed class RetryState
    {
        /// <summary>
        /// Same shape as OnOffState under different field names.
        /// </summary>
        public bool IsEnabled;
        public int Retries;
    }

    // ##########################################################################
    internal delegate void CodeEventHandler(CodeEventArgs args);

    // ##########################################################################
    internal delegate void ReadingEventCallback(object sender, ReadingEventArgs args);
}
