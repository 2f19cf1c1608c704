// Stand-in for PostSharp's ModuleDeclaration: the module being woven, its assembly, the assemblies it
// references and the types it defines. Types and members of other assemblies are read through reflection
// the first time the module is asked for them, and kept, so one type is always one object.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using PostSharp.Sdk.CodeModel.TypeSignatures;

namespace PostSharp.Sdk.CodeModel
{
    public sealed class ModuleDeclaration : MetadataDeclaration
    {
        private readonly Dictionary<Type, ITypeSignature> imported = new Dictionary<Type, ITypeSignature>();

        public ModuleDeclaration(AssemblyName assemblyName)
        {
            Assembly = new AssemblyEnvelope(assemblyName);
            AssemblyRefs = new List<AssemblyRefDeclaration>();
            Types = new DeclarationCollection<TypeDefDeclaration>(type => type.SetModule(this));
            Cache = new DeclarationCache(this);
        }

        public override ModuleDeclaration Module
        {
            get { return this; }
        }

        public AssemblyEnvelope Assembly { get; private set; }

        public List<AssemblyRefDeclaration> AssemblyRefs { get; private set; }

        public DeclarationCollection<TypeDefDeclaration> Types { get; private set; }

        public DeclarationCache Cache { get; private set; }

        public ITypeSignature FindType(Type type)
        {
            return FindType(type, BindingOptions.Default);
        }

        public ITypeSignature FindType(Type type, BindingOptions options)
        {
            if (type == null)
                throw new BindingException("No type given.");
            if (type.IsGenericParameter)
                return GenericParameterTypeSignature.GetInstance(this, type.GenericParameterPosition,
                    type.DeclaringMethod != null ? GenericParameterKind.Method : GenericParameterKind.Type);
            ITypeSignature result;
            if (imported.TryGetValue(type, out result))
                return result;
            string name = TypeDefDeclaration.GetName(type);
            result = Types.FirstOrDefault(t => t.Name == name);
            if (result == null)
            {
                if (type.IsGenericType && !type.IsGenericTypeDefinition)
                    result = new GenericTypeInstance((TypeDefDeclaration)FindType(type.GetGenericTypeDefinition(), options),
                        type.GetGenericArguments().Select(a => FindType(a, options)).ToArray());
                else
                    result = new TypeDefDeclaration(this, type);
            }
            imported[type] = result;
            return result;
        }

        public IMethod FindMethod(MethodBase method, BindingOptions options)
        {
            if (method == null)
                throw new BindingException("No method given.");
            TypeDefDeclaration type = FindType(method.DeclaringType, options).GetTypeDefinition();
            MethodDefDeclaration found = type.Methods.FirstOrDefault(m => m.IsImportedFrom(method));
            if (found == null)
                throw new BindingException("Method " + method + " not found in " + type.Name + ".");
            return found;
        }

        public IMethod FindMethod(ITypeSignature type, string name, int parameterCount)
        {
            TypeDefDeclaration definition = type.GetTypeDefinition();
            MethodDefDeclaration found = definition == null ? null
                : definition.Methods.FirstOrDefault(m => m.Name == name && m.Parameters.Count == parameterCount);
            if (found == null)
                throw new BindingException("Method " + name + " with " + parameterCount + " parameters not found in " + type + ".");
            return found;
        }

        public override string ToString()
        {
            return Assembly.Name.Name;
        }
    }

    public sealed class DeclarationCache
    {
        private readonly ModuleDeclaration module;
        private readonly Dictionary<object, object> items = new Dictionary<object, object>();

        internal DeclarationCache(ModuleDeclaration module)
        {
            this.module = module;
        }

        public ITypeSignature GetType(Type type)
        {
            return module.FindType(type, BindingOptions.Default);
        }

        public ITypeSignature GetIntrinsic(IntrinsicType type)
        {
            return module.FindType(type == IntrinsicType.Void ? typeof(void) : typeof(string), BindingOptions.Default);
        }

        public ITypeSignature GetGenericParameter(int ordinal, GenericParameterKind kind)
        {
            return GenericParameterTypeSignature.GetInstance(module, ordinal, kind);
        }

        // The value the function gives, computed once per module for each function.
        public T GetItem<T>(Func<T> create)
        {
            return GetItem(create.Method, create);
        }

        internal T GetItem<T>(object key, Func<T> create)
        {
            object value;
            if (!items.TryGetValue(key, out value))
            {
                value = create();
                items[key] = value;
            }
            return (T)value;
        }
    }

    public sealed class AssemblyEnvelope
    {
        internal AssemblyEnvelope(AssemblyName name)
        {
            Name = name;
        }

        public AssemblyName Name { get; private set; }

        public bool IsStronglyNamed
        {
            get
            {
                byte[] token = Name.GetPublicKeyToken();
                return token != null && token.Length > 0;
            }
        }

        public byte[] GetPublicKeyToken()
        {
            return IsStronglyNamed ? Name.GetPublicKeyToken() : null;
        }
    }

    public sealed class AssemblyRefDeclaration : NamedMetadataDeclaration
    {
        private readonly AssemblyName assemblyName;
        private ModuleDeclaration module;

        public AssemblyRefDeclaration(ModuleDeclaration module, AssemblyName assemblyName)
        {
            this.module = module;
            this.assemblyName = assemblyName;
            Name = assemblyName.Name;
        }

        public override ModuleDeclaration Module
        {
            get { return module; }
        }

        public byte[] GetPublicKeyToken()
        {
            byte[] token = assemblyName.GetPublicKeyToken();
            return token != null && token.Length > 0 ? token : null;
        }

        public Assembly GetSystemAssembly()
        {
            return System.Reflection.Assembly.Load(assemblyName);
        }
    }
}
