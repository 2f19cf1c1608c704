/*
 * Describes one OPC UA snapshot item by node id or route, optional index and field routes, and
 * read rules. When no name was set, it builds a display name from these parts.
 */
using System;

namespace Lanlafen.DORSANEX.Contracts
{
  /// <summary>
  /// Represents an item descriptor definition for a snapshot of items managed by the OpcUa driver instance.
  /// </summary>
  public class OpcUaSnapshotItemDescriptorInfo : SnapshotItemDescriptorInfo, IHasReadRules
  {
    #region Properties

    public string NodeId { get; set; }

    public string NodeRoute { get; set; }

    public string FieldRoute { get; set; }

    public string IndexRange { get; set; }

    public string[] IndexRanges { get; set; } = Array.Empty<string>();

    public OpcUaReadRule[] ReadRules { get; set; } = Array.Empty<OpcUaReadRule>();

    public bool IsRuntimeOnly { get; set; }

    public override string Name { 
      get
      {
        // A null, empty or whitespace name is rebuilt from the route, or from the id when the
        // route is empty. The result is stored in the base, so later edits to the node, range or
        // field leave it unchanged.
        if (string.IsNullOrWhiteSpace(base.Name)) {
          var nodeRouteOrId = string.IsNullOrEmpty(NodeRoute) ? NodeId : NodeRoute;

          // For example, NodeRoute Axis/Speed, IndexRange 0:3 and FieldRoute Value give
          // "Axis/Speed [0:3].Value"; with no range or field set, the name is the route alone.
          base.Name = $"{nodeRouteOrId}{GetIndexRange()}{GetFieldRoute()}";
        }

        return base.Name;
      }
      set
      {
        base.Name = value;
      } 
    }

    private string GetIndexRange()
    {
      if (!string.IsNullOrEmpty(IndexRange))
        return $" [{IndexRange}]";

      return string.Empty;
    }

    private string GetFieldRoute()
    {
      if (!string.IsNullOrEmpty(FieldRoute))
        return $".{FieldRoute}";

      return string.Empty;
    }

    #endregion
  }
}
