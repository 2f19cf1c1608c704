// Stand-in for the members of PostSharp's code model: methods (with parameters, body, interface methods
// they implement and generic instances), fields, properties, custom attributes and their arguments.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using PostSharp.Reflection;

namespace PostSharp.Sdk.CodeModel
{
    public sealed class MethodDefDeclaration : NamedMetadataDeclaration, IMethod
    {
        private readonly MethodBase systemMethod;
        private readonly ModuleDeclaration importModule;
        private MethodBodyDeclaration methodBody;

        public MethodDefDeclaration()
        {
            Parameters = new DeclarationCollection<ParameterDeclaration>(null);
            InterfaceImplementations = new List<MethodImplementationDeclaration>();
            MethodSpecs = new MethodSpecDeclarationCollection(this);
        }

        internal MethodDefDeclaration(ModuleDeclaration module, MethodBase method)
            : this()
        {
            importModule = module;
            systemMethod = method;
            Name = method.Name;
            Attributes = method.Attributes;
            CallingConvention = method.IsStatic ? CallingConvention.Default : CallingConvention.HasThis;
            MethodInfo info = method as MethodInfo;
            ReturnParameter = new ParameterDeclaration { ParameterType = module.FindType(info != null ? info.ReturnType : typeof(void), BindingOptions.Default), Attributes = ParameterAttributes.Retval };
            foreach (ParameterInfo parameter in method.GetParameters())
                Parameters.Add(new ParameterDeclaration(parameter.Position, parameter.Name, module.FindType(parameter.ParameterType, BindingOptions.Default)));
            if (method.IsGenericMethodDefinition)
                GenericParameterCount = method.GetGenericArguments().Length;
        }

        public override ModuleDeclaration Module
        {
            get { return DeclaringType != null ? DeclaringType.Module : importModule; }
        }

        public TypeDefDeclaration DeclaringType { get; internal set; }

        public MethodAttributes Attributes { get; set; }

        public CallingConvention CallingConvention { get; set; }

        public int GenericParameterCount { get; set; }

        public ParameterDeclaration ReturnParameter { get; set; }

        public DeclarationCollection<ParameterDeclaration> Parameters { get; private set; }

        public List<MethodImplementationDeclaration> InterfaceImplementations { get; private set; }

        public MethodSpecDeclarationCollection MethodSpecs { get; private set; }

        public MethodBodyDeclaration MethodBody
        {
            get { return methodBody; }
            set
            {
                methodBody = value;
                if (value != null)
                    value.Method = this;
            }
        }

        public ITypeSignature ReturnType
        {
            get { return ReturnParameter == null ? null : ReturnParameter.ParameterType; }
        }

        public bool IsVirtual
        {
            get { return (Attributes & MethodAttributes.Virtual) != 0; }
        }

        public bool IsNew
        {
            get { return (Attributes & MethodAttributes.VtableLayoutMask) == MethodAttributes.NewSlot; }
        }

        public Visibility Visibility
        {
            get
            {
                switch (Attributes & MethodAttributes.MemberAccessMask)
                {
                    case MethodAttributes.Public: return Visibility.Public;
                    case MethodAttributes.Family: return Visibility.Family;
                    case MethodAttributes.Assembly: return Visibility.Assembly;
                    case MethodAttributes.FamANDAssem: return Visibility.FamilyAndAssembly;
                    case MethodAttributes.FamORAssem: return Visibility.FamilyOrAssembly;
                    default: return Visibility.Private;
                }
            }
        }

        public MethodDefDeclaration GetMethodDefinition()
        {
            return this;
        }

        public IMethod Translate(ModuleDeclaration module)
        {
            if (module == Module)
                return this;
            if (systemMethod != null)
                return module.FindMethod(systemMethod, BindingOptions.Default);
            TypeDefDeclaration type = (TypeDefDeclaration)DeclaringType.TranslateType(module);
            MethodSignature signature = new MethodSignature(Module, CallingConvention, ReturnType,
                Parameters.Select(p => p.ParameterType).ToArray(), GenericParameterCount).Translate(module);
            return type.Methods.GetMethod(Name, signature, BindingOptions.Default);
        }

        public IMethod TranslateMethod(ModuleDeclaration module)
        {
            return Translate(module);
        }

        internal bool IsImportedFrom(MethodBase method)
        {
            return systemMethod != null && (systemMethod == method || systemMethod.MetadataToken == method.MetadataToken && systemMethod.Module == method.Module);
        }

        public override string ToString()
        {
            return (DeclaringType != null ? DeclaringType.Name + "::" : string.Empty) + Name;
        }
    }

    public sealed class ParameterDeclaration
    {
        public ParameterDeclaration()
        {
        }

        public ParameterDeclaration(int ordinal, string name, ITypeSignature parameterType)
        {
            Ordinal = ordinal;
            Name = name;
            ParameterType = parameterType;
        }

        public int Ordinal { get; set; }

        public string Name { get; set; }

        public ITypeSignature ParameterType { get; set; }

        public ParameterAttributes Attributes { get; set; }
    }

    // An interface method a method implements.
    public sealed class MethodImplementationDeclaration
    {
        public MethodImplementationDeclaration(IMethod implementedMethod)
        {
            ImplementedMethod = implementedMethod;
        }

        public IMethod ImplementedMethod { get; private set; }
    }

    public sealed class MethodSpecDeclarationCollection
    {
        private readonly MethodDefDeclaration method;
        private readonly List<MethodSpecDeclaration> specs = new List<MethodSpecDeclaration>();

        internal MethodSpecDeclarationCollection(MethodDefDeclaration method)
        {
            this.method = method;
        }

        // The generic method instantiated over these arguments; with create, made when not there yet.
        public MethodSpecDeclaration GetGenericInstance(ITypeSignature[] arguments, bool create)
        {
            MethodSpecDeclaration spec = specs.FirstOrDefault(s => s.GenericArguments.Count == arguments.Length
                && s.GenericArguments.Zip(arguments, MethodSignature.TypeEquals).All(equal => equal));
            if (spec == null && create)
            {
                spec = new MethodSpecDeclaration(method, arguments);
                specs.Add(spec);
            }
            return spec;
        }
    }

    public sealed class MethodSpecDeclaration : MetadataDeclaration, IMethod
    {
        internal MethodSpecDeclaration(MethodDefDeclaration genericMethod, ITypeSignature[] arguments)
        {
            GenericMethod = genericMethod;
            GenericArguments = arguments.ToList().AsReadOnly();
        }

        public MethodDefDeclaration GenericMethod { get; private set; }

        public IList<ITypeSignature> GenericArguments { get; private set; }

        public override ModuleDeclaration Module
        {
            get { return GenericMethod.Module; }
        }

        public ITypeSignature ReturnType
        {
            get { return GenericMethod.ReturnType; }
        }

        public MethodDefDeclaration GetMethodDefinition()
        {
            return GenericMethod;
        }

        public IMethod Translate(ModuleDeclaration module)
        {
            if (module == Module)
                return this;
            MethodDefDeclaration translated = (MethodDefDeclaration)GenericMethod.Translate(module);
            return translated.MethodSpecs.GetGenericInstance(GenericArguments.Select(a => a.TranslateType(module)).ToArray(), true);
        }

        public IMethod TranslateMethod(ModuleDeclaration module)
        {
            return Translate(module);
        }
    }

    public sealed class FieldDefDeclaration : NamedMetadataDeclaration
    {
        public TypeDefDeclaration DeclaringType { get; internal set; }

        public ITypeSignature FieldType { get; set; }

        public override ModuleDeclaration Module
        {
            get { return DeclaringType == null ? null : DeclaringType.Module; }
        }
    }

    public sealed class PropertyDeclaration : NamedMetadataDeclaration
    {
        public TypeDefDeclaration DeclaringType { get; internal set; }

        public ITypeSignature PropertyType { get; set; }

        public MethodDefDeclaration Getter { get; set; }

        public MethodDefDeclaration Setter { get; set; }

        public override ModuleDeclaration Module
        {
            get { return DeclaringType == null ? null : DeclaringType.Module; }
        }
    }

    public sealed class CustomAttributeDeclaration
    {
        public CustomAttributeDeclaration(IMethod constructor)
        {
            Constructor = constructor;
            ConstructorArguments = new List<MemberValuePair>();
        }

        public IMethod Constructor { get; private set; }

        public IList<MemberValuePair> ConstructorArguments { get; private set; }
    }

    public sealed class MemberValuePair
    {
        public MemberValuePair(MemberKind memberKind, int ordinal, string memberName, SerializedValue value)
        {
            MemberKind = memberKind;
            Ordinal = ordinal;
            MemberName = memberName;
            Value = value;
        }

        public MemberKind MemberKind { get; private set; }

        public int Ordinal { get; private set; }

        public string MemberName { get; private set; }

        public SerializedValue Value { get; private set; }
    }

    public sealed class SerializedValue
    {
        public SerializedValue(ITypeSignature type, object value)
        {
            Type = type;
            Value = value;
        }

        public ITypeSignature Type { get; private set; }

        public object Value { get; private set; }
    }
}
