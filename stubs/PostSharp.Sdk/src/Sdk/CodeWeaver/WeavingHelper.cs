// Stand-in for PostSharp's WeavingHelper as the plug-in calls it: the attributes woven code is marked with.
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using PostSharp.Sdk.CodeModel;

namespace PostSharp.Sdk.CodeWeaver
{
    public sealed class WeavingHelper
    {
        private readonly ModuleDeclaration module;

        public WeavingHelper(ModuleDeclaration module)
        {
            this.module = module;
        }

        public CustomAttributeDeclaration GetCompilerGeneratedAttribute()
        {
            return Create(typeof(CompilerGeneratedAttribute));
        }

        public CustomAttributeDeclaration GetDebuggerNonUserCodeAttribute()
        {
            return Create(typeof(DebuggerNonUserCodeAttribute));
        }

        private CustomAttributeDeclaration Create(Type attributeType)
        {
            return new CustomAttributeDeclaration(module.FindMethod(attributeType.GetConstructor(Type.EmptyTypes), BindingOptions.Default));
        }
    }
}
