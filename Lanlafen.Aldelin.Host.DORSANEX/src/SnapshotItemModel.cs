/*
 * Describes one snapshot tree entry by name, an optional full path and whether it is a node. The
 * shorter constructors chain to the full one, so FullPath defaults to null and IsNode to false.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class SnapshotItemModel
{
  public string Name { get; set; }

  public bool IsNode { get; set; }

  public string FullPath { get; set; }

  public SnapshotItemModel(string name, string fullPath, bool isNode)
  {
    FullPath = fullPath;
    Name = name;
    IsNode = isNode;
  }

  public SnapshotItemModel(string name, bool isNode): this(name, null, isNode)
  {
  }

  public SnapshotItemModel(string name) : this(name, false)
  {
  }

  public SnapshotItemModel()
  {
  }
}
