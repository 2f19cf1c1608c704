/*
 * Mirrors the native NETRESOURCE structure and the enum values its fields take; NetworkConnection
 * fills one with only the type and remote name before calling WNetAddConnection2.
 */
using System.Runtime.InteropServices;
using System.Runtime.Versioning;

namespace Lanlafen.DORSANEX.Common
{
  public enum ResourceType
  {
    RESOURCETYPE_ANY,
    RESOURCETYPE_DISK,
    RESOURCETYPE_PRINT,
    RESOURCETYPE_RESERVED,
  }

  public enum ResourceUsage
  {
    RESOURCEUSAGE_CONNECTABLE = 0x00000001,
    RESOURCEUSAGE_CONTAINER = 0x00000002,
    RESOURCEUSAGE_NOLOCALDEVICE = 0x00000004,
    RESOURCEUSAGE_SIBLING = 0x00000008,
    RESOURCEUSAGE_ATTACHED = 0x00000010,
    /// <summary>
    /// Combines 0x1, 0x2 and 0x10 into 0x13.
    /// </summary>
    RESOURCEUSAGE_ALL = (RESOURCEUSAGE_CONNECTABLE | RESOURCEUSAGE_CONTAINER | RESOURCEUSAGE_ATTACHED),
  }

  public enum ResourceScope
  {
    /// <summary>
    /// Later members count up from 1, so RESOURCE_CONTEXT is 5.
    /// </summary>
    RESOURCE_CONNECTED = 1,
    RESOURCE_GLOBALNET,
    RESOURCE_REMEMBERED,
    RESOURCE_RECENT,
    RESOURCE_CONTEXT
  }

  /// <summary>
  /// The NETRESOURCE structure that WNetAddConnection2 takes, field for field.
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  public class NetResource
  {
    /// <summary>
    /// Layout is sequential, so reordering these fields would shift every value the native call
    /// reads.
    /// </summary>
    public ResourceScope dwScope;
    public ResourceType dwType;
    public int dwDisplayType;
    public ResourceUsage dwUsage;
    public string lpLocalName;
    public string lpRemoteName;
    public string lpComment;
    public string lpProvider;
  }
}
