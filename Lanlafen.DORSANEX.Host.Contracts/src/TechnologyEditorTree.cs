/*
 * Tree for the technology editor, rooted at a technology node. Children is typed as the abstract
 * base, so any node kind may sit at any level, and the empty subclasses differ only by their type.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

public class TechnologyEditorTree
{
  public TechnologyEditorTreeNode Root { get; set; }
}

public abstract class ItemEditorTreeNode
{
  public long Id { get; set; }
  public ItemEditorTreeNode[] Children { get; set; }
}

public class TechnologyEditorTreeNode : ItemEditorTreeNode
{
}

public class TechnologyVersionEditorTreeNode : ItemEditorTreeNode
{

}

public class TechnologyStageEditorTreeNode : ItemEditorTreeNode
{

}

public class TechnologyOperationEditorTreeNode : ItemEditorTreeNode
{
}
