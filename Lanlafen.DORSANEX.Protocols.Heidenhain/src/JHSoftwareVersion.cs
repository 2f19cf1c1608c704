/*
 * Holds one immutable software version entry, whose three values are set only through the internal
 * constructor.
 */
using System;

namespace Lanlafen.DORSANEX.Protocols.Heidenhain
{
  public class JHSoftwareVersion
  {
    public string Version { get; }
    public VersionType Type { get; }
    public string Description { get; }

    internal JHSoftwareVersion(string version, VersionType type, string description)
    {
      Version = version;
      Type = type;
      Description = description;
    }

    /// <summary>
    /// Produces three newline-separated lines; a null Version or Description prints as empty text.
    /// </summary>
    public override string ToString()
    {
      return "Version: " + Version + "\n" + 
             string.Format("{0}: {1}\n", "Type", Type) +
             "Description: " + Description;
    }
  }
}
