// Stand-in for the base declarations and enumerations of PostSharp's code model: a declaration belongs to
// a module, may carry custom attributes and, when named, a name.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace PostSharp.Sdk.CodeModel
{
    public interface IMetadataDeclaration
    {
        ModuleDeclaration Module { get; }
    }

    public abstract class MetadataDeclaration : IMetadataDeclaration
    {
        private readonly List<CustomAttributeDeclaration> customAttributes = new List<CustomAttributeDeclaration>();

        public abstract ModuleDeclaration Module { get; }

        public IList<CustomAttributeDeclaration> CustomAttributes
        {
            get { return customAttributes; }
        }
    }

    public abstract class NamedMetadataDeclaration : MetadataDeclaration
    {
        public string Name { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }

    // A collection that tells its owner when a declaration joins it.
    public class DeclarationCollection<T> : Collection<T>
    {
        private readonly Action<T> added;

        internal DeclarationCollection(Action<T> added)
        {
            this.added = added;
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            if (added != null)
                added(item);
        }
    }

    // A declaration the code model cannot find.
    public class BindingException : Exception
    {
        public BindingException(string message)
            : base(message)
        {
        }
    }

    public enum MethodSemantics
    {
        Default
    }

    [Flags]
    public enum BindingOptions
    {
        Default = 0
    }

    public enum CallingConvention
    {
        Default = 0,
        HasThis = 0x20
    }

    public enum IntrinsicType
    {
        Void,
        String
    }

    public enum GenericParameterKind
    {
        Type,
        Method
    }

    public enum MemberKind
    {
        Parameter,
        Field,
        Property
    }

    public enum OpCodeNumber
    {
        Ldarg_0,
        Ldarg_1,
        Ldarg,
        Ldarg_S,
        Ldloc,
        Stloc,
        Ldstr,
        Ldtoken,
        Call,
        Newobj,
        Ret,
        Throw,
        Rethrow,
        Leave
    }
}
