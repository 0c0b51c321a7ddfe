using Crestron.SimplSharp;

namespace Zenvatix.SimplSharp.PhilipsHue.SPlus
{
    public class SPlusGroup
    {
        pelvaVia.GroupController ultaGroup = new pelvaVia.GroupController();

        public SPlusGroup()
        {
        }

        public void Initialise(SimplSharpString groupName)
        {
            ultaGroup.Initialise(this, groupName.ToString());
        }

        public ushort Refresh(SimplSharpString parentBridgeId)
        {
            if (ultaGroup.Refresh(parentBridgeId.ToString()))
            {
                GetState();
                return 1;
            }

            return 0;
        }
        public void GetState()
        {
            ultaGroup.RequestState();
        }
        public void SetDurationTime(ushort duration)
        {
            ultaGroup.SetTransitionTime(duration);
        }
        public void SetBrightness(ushort brightness)
        {
            ultaGroup.SetBrightness(brightness);
        }
        public void SetColour(ushort brightness, ushort hue, ushort saturation)
        {
            ultaGroup.SetHsvTransition(brightness, hue, saturation);
        }
        public void SetColourTempK(ushort brightness, ushort tempK)
        {
            ultaGroup.SetBrightnessHueTransition(brightness, tempK);
        }
        public void SetOn()
        {
            ultaGroup.StartDimming();
        }
        public void SetOff()
        {
            ultaGroup.StopDimming();
        }
        public void SetScene(SimplSharpString sceneName, ushort dynamic)
        {
            bool d = (dynamic == 1) ? true : false;
            ultaGroup.RecallScene(sceneName.ToString(), d);
        }
        public void SetSceneByIndex(ushort sceneNum, ushort dynamic)
        {
            bool d = (dynamic == 1) ? true : false;
            ultaGroup.RecallSceneByIndex((int)sceneNum, d);
        }
        public void SetSmartScene(SimplSharpString sceneName)
        {
            ultaGroup.RecallSmartScene(sceneName.ToString());
        }
        public void SetSmartSceneByIndex(ushort sceneNum)
        {
            ultaGroup.RecallSmartSceneByIndex((int)sceneNum);
        }

        // Events to connect to Splus
        public event SPlusGroupEventHandler GroupSwitch;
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
        public void SetSceneName(int num, string sceneName)
        {
            if (SceneName != null)
            {
                var evArgs = new SPlusSceneNameArgs() { Num = (ushort)num, SceneName = sceneName };
                SceneName(this, evArgs);
            }
        }

        public event SPlusSceneNameHandler SmartSceneName;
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
