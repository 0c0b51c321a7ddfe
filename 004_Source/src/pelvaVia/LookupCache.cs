namespace pelvaVia
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Name lookup ignores case and surrounding spaces.
    /// </summary>
    internal sealed class LookupCache
    {
        internal List<Record> Lights;
        internal List<LightInfo> Sensors;
        internal List<NamedItem> GroupedLights;
        internal List<Link> Scenes;
        internal List<Link> SmartScenes;

        public LookupCache()
        {
            this.Lights = new List<Record>();
            this.Sensors = new List<LightInfo>();
            this.GroupedLights = new List<NamedItem>();
            this.Scenes = new List<Link>();
            this.SmartScenes = new List<Link>();
        }

        // <summary>
        // Returns the ID of a resource matching a particular name
        // </summary>
        // <param name="name">Name</param>
        // <returns>ID</returns>
        internal string FindIdByName(string name)
        {
            // Only GroupedLights is searched. With duplicate names the first match wins, and null
            // means no match. A null name throws.
            NamedItem device;
            device = GroupedLights.Find(x => x.Name.ToLower().Trim() == name.ToLower().Trim());
            if (device != null) return device.Id;
            return null;
        }

        // <summary>
        // Returns the group rid of a resource matching a particular name
        // </summary>
        // <param name="name">Name</param>
        // <returns>Group rid</returns>
        internal string FindGroupRidByName(string name)
        {
            NamedItem device;
            device = GroupedLights.Find(x => x.Name.ToLower().Trim() == name.ToLower().Trim());
            if (device != null) return device.GroupRid;
            return null;
        }
    }
}
