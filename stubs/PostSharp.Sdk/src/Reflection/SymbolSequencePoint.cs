// Stand-in for PostSharp's SymbolSequencePoint: the source position emitted before instructions;
// Hidden keeps the debugger out of woven code.
namespace PostSharp.Reflection
{
    public sealed class SymbolSequencePoint
    {
        public static readonly SymbolSequencePoint Hidden = new SymbolSequencePoint(true);

        private SymbolSequencePoint(bool isHidden)
        {
            IsHidden = isHidden;
        }

        public bool IsHidden { get; private set; }
    }
}
