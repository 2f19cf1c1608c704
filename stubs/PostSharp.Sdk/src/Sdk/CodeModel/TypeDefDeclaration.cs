// Stand-in for PostSharp's TypeDefDeclaration: a type with its base type, interfaces, generic parameters,
// methods, fields and properties. A type the host defines in the module is built by hand; a type of another
// assembly is read through reflection on first use.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace PostSharp.Sdk.CodeModel
{
    public class TypeDefDeclaration : NamedMetadataDeclaration, IType
    {
        private const BindingFlags DeclaredMembers = BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        private readonly Type systemType;
        private ModuleDeclaration module;
        private bool read;
        private IType baseType;
        private readonly MethodDefDeclarationCollection methods;
        private readonly FieldDefDeclarationCollection fields;
        private readonly DeclarationCollection<PropertyDeclaration> properties;
        private readonly List<GenericParameterDeclaration> genericParameters = new List<GenericParameterDeclaration>();
        private readonly List<ITypeSignature> interfaces = new List<ITypeSignature>();

        public TypeDefDeclaration()
        {
            methods = new MethodDefDeclarationCollection(this);
            fields = new FieldDefDeclarationCollection(this);
            properties = new DeclarationCollection<PropertyDeclaration>(p => p.DeclaringType = this);
        }

        internal TypeDefDeclaration(ModuleDeclaration module, Type systemType)
            : this()
        {
            this.module = module;
            this.systemType = systemType;
            Name = GetName(systemType);
        }

        internal static string GetName(Type type)
        {
            return type.FullName ?? type.ToString();
        }

        internal void SetModule(ModuleDeclaration value)
        {
            module = value;
        }

        public override ModuleDeclaration Module
        {
            get { return module; }
        }

        public string ShortName
        {
            get
            {
                int separator = Name.LastIndexOfAny(new[] { '.', '+' });
                return separator < 0 ? Name : Name.Substring(separator + 1);
            }
        }

        public IType BaseType
        {
            get { Read(); return baseType; }
            set { baseType = value; }
        }

        public MethodDefDeclarationCollection Methods
        {
            get { Read(); return methods; }
        }

        public FieldDefDeclarationCollection Fields
        {
            get { Read(); return fields; }
        }

        public DeclarationCollection<PropertyDeclaration> Properties
        {
            get { Read(); return properties; }
        }

        public IList<GenericParameterDeclaration> GenericParameters
        {
            get { Read(); return genericParameters; }
        }

        public IList<ITypeSignature> Interfaces
        {
            get { Read(); return interfaces; }
        }

        // The interfaces of this type, of its base types and the interfaces those extend, each once.
        public IList<ITypeSignature> GetInterfacesRecursive()
        {
            List<ITypeSignature> result = new List<ITypeSignature>();
            for (TypeDefDeclaration type = this; type != null; type = type.BaseType == null ? null : type.BaseType.GetTypeDefinition())
                AddInterfaces(type.Interfaces, result);
            return result;
        }

        private static void AddInterfaces(IEnumerable<ITypeSignature> source, List<ITypeSignature> result)
        {
            foreach (ITypeSignature item in source)
            {
                if (result.Any(known => MethodSignature.TypeEquals(known, item)))
                    continue;
                result.Add(item);
                TypeDefDeclaration definition = item.GetTypeDefinition();
                if (definition != null)
                    AddInterfaces(definition.Interfaces, result);
            }
        }

        public GenericPropertyReference FindProperty(string name)
        {
            for (TypeDefDeclaration type = this; type != null; type = type.BaseType == null ? null : type.BaseType.GetTypeDefinition())
            {
                PropertyDeclaration property = type.Properties.FirstOrDefault(p => p.Name == name);
                if (property != null)
                    return new GenericPropertyReference(property, GenericMap.Empty);
            }
            return null;
        }

        public GenericMethodReference FindMethod(string name, MethodSignature signature)
        {
            for (TypeDefDeclaration type = this; type != null; type = type.BaseType == null ? null : type.BaseType.GetTypeDefinition())
            {
                MethodDefDeclaration method = type.Methods.FirstOrDefault(m => m.Name == name && signature.Matches(m));
                if (method != null)
                    return new GenericMethodReference(method, GenericMap.Empty);
            }
            return null;
        }

        public TypeDefDeclaration GetTypeDefinition()
        {
            return this;
        }

        public ITypeSignature TranslateType(ModuleDeclaration target)
        {
            if (target == module)
                return this;
            if (systemType != null)
                return target.FindType(systemType, BindingOptions.Default);
            TypeDefDeclaration same = target.Types.FirstOrDefault(t => t.Name == Name);
            if (same == null)
                throw new BindingException("Type " + Name + " is not known in module " + target + ".");
            return same;
        }

        public bool MatchesReference(ITypeSignature type)
        {
            TypeDefDeclaration other = type as TypeDefDeclaration;
            return other != null && (other == this || other.Name == Name);
        }

        public bool IsAssignableTo(ITypeSignature type)
        {
            if (MatchesReference(type))
                return true;
            if (BaseType != null && BaseType.IsAssignableTo(type))
                return true;
            return Interfaces.Any(i => i.IsAssignableTo(type));
        }

        internal MethodDefDeclaration FindImported(MethodBase method)
        {
            return method == null ? null : Methods.FirstOrDefault(m => m.IsImportedFrom(method));
        }

        // Reads a type of another assembly the first time its members are asked for.
        private void Read()
        {
            if (read || systemType == null)
                return;
            read = true;
            if (systemType.BaseType != null)
                baseType = (IType)module.FindType(systemType.BaseType, BindingOptions.Default);
            foreach (Type item in systemType.GetInterfaces())
                interfaces.Add(module.FindType(item, BindingOptions.Default));
            if (systemType.IsGenericTypeDefinition)
            {
                foreach (Type parameter in systemType.GetGenericArguments())
                    genericParameters.Add(new GenericParameterDeclaration(parameter.Name, parameter.GenericParameterPosition));
            }
            foreach (ConstructorInfo constructor in systemType.GetConstructors(DeclaredMembers))
                methods.Add(new MethodDefDeclaration(module, constructor));
            foreach (MethodInfo method in systemType.GetMethods(DeclaredMembers))
                methods.Add(new MethodDefDeclaration(module, method));
            foreach (FieldInfo field in systemType.GetFields(DeclaredMembers))
                fields.Add(new FieldDefDeclaration { Name = field.Name, FieldType = module.FindType(field.FieldType, BindingOptions.Default) });
            foreach (PropertyInfo property in systemType.GetProperties(DeclaredMembers))
            {
                properties.Add(new PropertyDeclaration
                {
                    Name = property.Name,
                    PropertyType = module.FindType(property.PropertyType, BindingOptions.Default),
                    Getter = FindImported(property.GetGetMethod(true)),
                    Setter = FindImported(property.GetSetMethod(true))
                });
            }
        }
    }

    public sealed class GenericParameterDeclaration
    {
        public GenericParameterDeclaration(string name, int ordinal)
        {
            Name = name;
            Ordinal = ordinal;
        }

        public string Name { get; private set; }

        public int Ordinal { get; private set; }
    }

    public sealed class MethodDefDeclarationCollection : DeclarationCollection<MethodDefDeclaration>
    {
        internal MethodDefDeclarationCollection(TypeDefDeclaration owner)
            : base(method => method.DeclaringType = owner)
        {
        }

        // The method of this name and signature; BindingException when there is none.
        public IMethod GetMethod(string name, MethodSignature signature, BindingOptions options)
        {
            MethodDefDeclaration method = this.FirstOrDefault(m => m.Name == name && signature.Matches(m));
            if (method == null)
                throw new BindingException("Method " + name + " with the given signature not found.");
            return method;
        }
    }

    public sealed class FieldDefDeclarationCollection : DeclarationCollection<FieldDefDeclaration>
    {
        internal FieldDefDeclarationCollection(TypeDefDeclaration owner)
            : base(field => field.DeclaringType = owner)
        {
        }

        public FieldDefDeclaration GetByName(string name)
        {
            return this.FirstOrDefault(f => f.Name == name);
        }
    }
}
