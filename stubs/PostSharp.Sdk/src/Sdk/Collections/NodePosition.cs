// Stand-in for PostSharp's NodePosition: where a node goes relative to a reference node (with no reference:
// first for Before, last for After).
namespace PostSharp.Sdk.Collections
{
    public enum NodePosition
    {
        Before,
        After
    }
}
