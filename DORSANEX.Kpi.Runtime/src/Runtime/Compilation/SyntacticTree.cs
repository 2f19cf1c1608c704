/*
 * Base for compilation tree nodes: a name plus whether it is resolved.
 */
namespace DORSANEX.Kpi.Runtime.Compilation
{
    internal abstract class SyntacticTree<T>
    {
        public string Name;
        public abstract bool Solved { get; }
    }
}
