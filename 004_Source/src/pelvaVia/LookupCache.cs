namespace pelvaVia
{
    using System;
    using System.Collections.Generic;

    internal sealed class LookupCache
    {
        internal List<Record> Records;
        internal List<LightInfo> LightInfos;
        internal List<NamedItem> NamedItems;
        internal List<Link> Links;
        internal List<Link> Aliases;

        public LookupCache()
        {
            this.Records = new List<Record>();
            this.LightInfos = new List<LightInfo>();
            this.NamedItems = new List<NamedItem>();
            this.Links = new List<Link>();
            this.Aliases = new List<Link>();
        }

        // <summary>
        // Returns the ID of a resource matching a particular name
        // </summary>
        // <param name="name">Name</param>
        // <returns>ID</returns>
        internal string FindIdByName(string name)
        {
            NamedItem device;
            device = NamedItems.Find(x => x.Name.ToLower().Trim() == name.ToLower().Trim());
            if (device != null) return device.Id;
            return null;
        }

        // <summary>
        // Returns the value of a resource matching a particular name
        // </summary>
        // <param name="name">Name</param>
        // <returns>Value</returns>
        internal string FindValueByName(string name)
        {
            NamedItem device;
            device = NamedItems.Find(x => x.Name.ToLower().Trim() == name.ToLower().Trim());
            if (device != null) return device.GroupRid;
            return null;
        }
    }
}
