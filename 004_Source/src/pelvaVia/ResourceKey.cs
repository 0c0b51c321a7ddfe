namespace pelvaVia
{
  using System;

  /// <summary>
  /// Unique Id for Hue nodes.
  /// </summary>
  internal sealed class ResourceKey
  {
    /// <summary>
    /// Node resource type.
    /// </summary>
    public HueCommand Resource;

    /// <summary>
    /// When set, this key never matches another.
    /// </summary>
    public bool IsIgnored;

    public string Identifier;

    public object Tag;

    /// <summary>
    /// Compares this key with another by resource type and identifier.
    /// </summary>
    /// <param name="obj"></param>
    /// <returns>bool: if not ignored and Identifier and Type match then return true, false otherwise</returns>
    public bool IsSameAs(ResourceKey obj)
    {
      // An ignored key never matches, not even itself. A null obj throws.
      if (this.IsIgnored || obj.IsIgnored)
      {
        return false;
      }
      if (this.Resource == obj.Resource)
      {
        // String equality here is ordinal and case-sensitive.
        if (this.Identifier == obj.Identifier)
        {
          return true;
        }
      }
      return false;
    }
  }
}
