/*
 * A resolved reference to an already-built node; it is always solved.
 */
namespace DORSANEX.Kpi.Runtime.Compilation
{
    internal class Variable<T> : SyntacticTree<T>
    {
	    public T Ref;

        public override bool Solved => true;
    }
}
