// Stand-in for PostSharp's GenericParameterTypeSignature: the n-th generic parameter of a type or method,
// one instance per module, position and kind.
using PostSharp.Sdk.CodeModel;

namespace PostSharp.Sdk.CodeModel.TypeSignatures
{
    public sealed class GenericParameterTypeSignature : ITypeSignature
    {
        private GenericParameterTypeSignature(ModuleDeclaration module, int ordinal, GenericParameterKind kind)
        {
            Module = module;
            Ordinal = ordinal;
            Kind = kind;
        }

        public ModuleDeclaration Module { get; private set; }

        public int Ordinal { get; private set; }

        public GenericParameterKind Kind { get; private set; }

        public static GenericParameterTypeSignature GetInstance(ModuleDeclaration module, int ordinal, GenericParameterKind kind)
        {
            return module.Cache.GetItem("!" + kind + ordinal, () => new GenericParameterTypeSignature(module, ordinal, kind));
        }

        public TypeDefDeclaration GetTypeDefinition()
        {
            return null;
        }

        public ITypeSignature TranslateType(ModuleDeclaration module)
        {
            return GetInstance(module, Ordinal, Kind);
        }

        public bool MatchesReference(ITypeSignature type)
        {
            GenericParameterTypeSignature other = type as GenericParameterTypeSignature;
            return other != null && other.Ordinal == Ordinal && other.Kind == Kind;
        }

        public bool IsAssignableTo(ITypeSignature type)
        {
            return MatchesReference(type);
        }

        public override string ToString()
        {
            return (Kind == GenericParameterKind.Method ? "!!" : "!") + Ordinal;
        }
    }
}
