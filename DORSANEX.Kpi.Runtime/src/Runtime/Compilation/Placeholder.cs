/*
 * A named argument that is not yet resolved; it is never solved.
 */
namespace DORSANEX.Kpi.Runtime.Compilation
{
    internal class Placeholder<T> : SyntacticTree<T>
    {
        public override bool Solved => false;
    }
}
