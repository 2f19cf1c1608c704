// Stand-in for the type and method references of PostSharp's code model: a type signature names a type
// (a type definition, a generic instance or a generic parameter), a method signature the shape a method
// must have to match.
using System.Collections.Generic;
using System.Linq;
using PostSharp.Sdk.CodeModel.TypeSignatures;

namespace PostSharp.Sdk.CodeModel
{
    public interface ITypeSignature
    {
        ModuleDeclaration Module { get; }

        // The definition this signature names; null for a generic parameter.
        TypeDefDeclaration GetTypeDefinition();

        // The same type as seen from another module.
        ITypeSignature TranslateType(ModuleDeclaration module);

        bool MatchesReference(ITypeSignature type);

        bool IsAssignableTo(ITypeSignature type);
    }

    public interface IType : ITypeSignature
    {
        MethodDefDeclarationCollection Methods { get; }
    }

    public interface IMethod : IMetadataDeclaration
    {
        ITypeSignature ReturnType { get; }

        // The definition this reference names (for a generic method instance, its generic method).
        MethodDefDeclaration GetMethodDefinition();

        IMethod Translate(ModuleDeclaration module);

        IMethod TranslateMethod(ModuleDeclaration module);
    }

    public sealed class MethodSignature
    {
        public MethodSignature(ModuleDeclaration module, CallingConvention callingConvention, ITypeSignature returnType, ITypeSignature[] parameterTypes, int genericParameterCount)
        {
            Module = module;
            CallingConvention = callingConvention;
            ReturnType = returnType;
            ParameterTypes = (parameterTypes ?? new ITypeSignature[0]).ToList().AsReadOnly();
            GenericParameterCount = genericParameterCount;
        }

        public ModuleDeclaration Module { get; private set; }

        public CallingConvention CallingConvention { get; private set; }

        public ITypeSignature ReturnType { get; private set; }

        public IList<ITypeSignature> ParameterTypes { get; private set; }

        public int GenericParameterCount { get; private set; }

        public MethodSignature Translate(ModuleDeclaration module)
        {
            if (module == Module)
                return this;
            return new MethodSignature(module, CallingConvention, ReturnType.TranslateType(module),
                ParameterTypes.Select(t => t.TranslateType(module)).ToArray(), GenericParameterCount);
        }

        internal bool Matches(MethodDefDeclaration method)
        {
            if ((CallingConvention & CallingConvention.HasThis) != (method.CallingConvention & CallingConvention.HasThis))
                return false;
            if (GenericParameterCount != method.GenericParameterCount || ParameterTypes.Count != method.Parameters.Count)
                return false;
            if (!TypeEquals(ReturnType, method.ReturnType))
                return false;
            for (int i = 0; i < ParameterTypes.Count; i++)
            {
                if (!TypeEquals(ParameterTypes[i], method.Parameters[i].ParameterType))
                    return false;
            }
            return true;
        }

        internal static bool TypeEquals(ITypeSignature a, ITypeSignature b)
        {
            if (a == null || b == null)
                return a == b;
            return a == b || a.MatchesReference(b);
        }
    }

    public static class GenericHelper
    {
        // A generic type definition instantiated over its own generic parameters; any other type itself.
        public static IType GetCanonicalGenericInstance(TypeDefDeclaration type)
        {
            if (type.GenericParameters.Count == 0)
                return type;
            ITypeSignature[] arguments = new ITypeSignature[type.GenericParameters.Count];
            for (int i = 0; i < arguments.Length; i++)
                arguments[i] = GenericParameterTypeSignature.GetInstance(type.Module, i, GenericParameterKind.Type);
            return new GenericTypeInstance(type, arguments);
        }
    }

    public sealed class GenericTypeInstance : IType
    {
        public GenericTypeInstance(TypeDefDeclaration definition, ITypeSignature[] genericArguments)
        {
            Definition = definition;
            GenericArguments = genericArguments.ToList().AsReadOnly();
        }

        public TypeDefDeclaration Definition { get; private set; }

        public IList<ITypeSignature> GenericArguments { get; private set; }

        public ModuleDeclaration Module
        {
            get { return Definition.Module; }
        }

        public MethodDefDeclarationCollection Methods
        {
            get { return Definition.Methods; }
        }

        public TypeDefDeclaration GetTypeDefinition()
        {
            return Definition;
        }

        public ITypeSignature TranslateType(ModuleDeclaration module)
        {
            if (module == Module)
                return this;
            return new GenericTypeInstance((TypeDefDeclaration)Definition.TranslateType(module),
                GenericArguments.Select(t => t.TranslateType(module)).ToArray());
        }

        public bool MatchesReference(ITypeSignature type)
        {
            GenericTypeInstance other = type as GenericTypeInstance;
            return other != null && Definition.MatchesReference(other.Definition)
                && GenericArguments.Count == other.GenericArguments.Count
                && GenericArguments.Zip(other.GenericArguments, MethodSignature.TypeEquals).All(equal => equal);
        }

        public bool IsAssignableTo(ITypeSignature type)
        {
            return MatchesReference(type) || Definition.IsAssignableTo(type);
        }

        public override string ToString()
        {
            return Definition.Name + "<" + string.Join(",", GenericArguments.Select(a => a.ToString())) + ">";
        }
    }

    // The generic arguments in force where a member was found (none for members of non-generic types).
    public sealed class GenericMap
    {
        public static readonly GenericMap Empty = new GenericMap();
    }

    public sealed class GenericMethodReference
    {
        public GenericMethodReference(IMethod method, GenericMap genericMap)
        {
            Method = method;
            GenericMap = genericMap;
        }

        public IMethod Method { get; private set; }

        public GenericMap GenericMap { get; private set; }
    }

    public sealed class GenericPropertyReference
    {
        public GenericPropertyReference(PropertyDeclaration property, GenericMap genericMap)
        {
            Property = property;
            GenericMap = genericMap;
        }

        public PropertyDeclaration Property { get; private set; }

        public GenericMap GenericMap { get; private set; }
    }
}
