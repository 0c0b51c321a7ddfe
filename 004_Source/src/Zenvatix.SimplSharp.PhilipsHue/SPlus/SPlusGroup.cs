/*
 * Adapts one GroupController to SIMPL+ callers. Input methods turn SimplSharpString and ushort
 * values into strings and bools and forward them to the controller; Initialise hands this wrapper
 * to the controller along with the name. The public Changed and SetSceneName methods raise the S+
 * events, each checking for a subscriber first and packing values into SPlusGroupEventArgs or
 * SPlusSceneNameArgs.
 */
using Crestron.SimplSharp;

namespace Zenvatix.SimplSharp.PhilipsHue.SPlus
{
    public class SPlusGroup
    {
        /// <summary>
        /// One controller per wrapper, created with the object and never replaced.
        /// </summary>
        pelvaVia.GroupController group = new pelvaVia.GroupController();

        public SPlusGroup()
        {
        }

        public void Initialise(SimplSharpString groupName)
        {
            // Passes this wrapper so the controller holds a reference to it.
            group.Initialise(this, groupName.ToString());
        }

        /// <summary>
        /// Returns 1 or 0 instead of bool for the S+ side, and on success asks for the group's
        /// state straight away.
        /// </summary>
        public ushort Refresh(SimplSharpString parentBridgeId)
        {
            if (group.Refresh(parentBridgeId.ToString()))
            {
                GetState();
                return 1;
            }

            return 0;
        }
        public void GetState()
        {
            group.RequestState();
        }
        public void SetDurationTime(ushort duration)
        {
            group.SetTransitionTime(duration);
        }
        public void SetBrightness(ushort brightness)
        {
            group.SetBrightness(brightness);
        }
        public void SetColour(ushort brightness, ushort hue, ushort saturation)
        {
            group.SetColour(brightness, hue, saturation);
        }
        public void SetColourTempK(ushort brightness, ushort tempK)
        {
            group.SetColourTemp(brightness, tempK);
        }
        public void SetOn()
        {
            group.SwitchOn();
        }
        public void SetOff()
        {
            group.SwitchOff();
        }
        public void SetScene(SimplSharpString sceneName, ushort dynamic)
        {
            // Only a dynamic value of exactly 1 means true; 0, 2 or any other value means false.
            group.RecallScene(sceneName.ToString(), dynamic == 1);
        }
        public void SetSceneByIndex(ushort sceneNum, ushort dynamic)
        {
            group.RecallSceneByIndex(sceneNum, dynamic == 1);
        }
        public void SetSmartScene(SimplSharpString sceneName)
        {
            group.RecallSmartScene(sceneName.ToString());
        }
        public void SetSmartSceneByIndex(ushort sceneNum)
        {
            // The ushort index is passed on unchanged; its range is checked, if at all, by the
            // controller.
            group.RecallSmartSceneByIndex(sceneNum);
        }

        // Events to connect to Splus
        public event SPlusGroupEventHandler GroupSwitch;
        /// <summary>
        /// Raised only while something is subscribed; the bool becomes IsOn 1 or 0.
        /// </summary>
        public void GroupSwitched(bool isOn)
        {
            if (GroupSwitch != null)
            {
                SPlusGroupEventArgs evArgs = new SPlusGroupEventArgs();
                if (isOn) evArgs.IsOn = 1;
                else evArgs.IsOn = 0;
                GroupSwitch(this, evArgs);
            }
        }

        public event SPlusGroupEventHandler GroupBrightness;
        public void GroupBrightnessChanged(ushort value)
        {
            if (GroupBrightness != null)
            {
                // Only Brightness is set; the other fields keep their defaults.
                var evArgs = new SPlusGroupEventArgs() { Brightness = value };
                GroupBrightness(this, evArgs);
            }
        }

        public event SPlusGroupEventHandler GroupScene;
        public void GroupSceneChanged(string sceneName)
        {
            if (GroupScene != null)
            {
                var evArgs = new SPlusGroupEventArgs() { SceneName = sceneName };
                GroupScene(this, evArgs);
            }
        }

        public event SPlusSceneNameHandler SceneName;
        /// <summary>
        /// num is cast to ushort, so values past 65535 wrap, 65536 arriving as 0.
        /// </summary>
        public void SetSceneName(int num, string sceneName)
        {
            if (SceneName != null)
            {
                var evArgs = new SPlusSceneNameArgs() { Num = (ushort)num, SceneName = sceneName };
                SceneName(this, evArgs);
            }
        }

        public event SPlusSceneNameHandler SmartSceneName;
        /// <summary>
        /// Same packing as SetSceneName, raised on the separate SmartSceneName event.
        /// </summary>
        public void SetSmartSceneName(int num, string sceneName)
        {
            if (SmartSceneName != null)
            {
                var evArgs = new SPlusSceneNameArgs() { Num = (ushort)num, SceneName = sceneName };
                SmartSceneName(this, evArgs);
            }
        }
    }
}
