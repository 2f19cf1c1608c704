/*
 * Adds a protected constructor to the target type that passes all of its arguments on to a
 * base-class constructor with the same parameter types. CreateTransformationInstance turns the
 * aspect's ParameterTypes, which are reflection types, into type signatures through the module's
 * declaration cache and gives them to ConstructorBodyWriter. Implement then defines the method
 * with its void return and parameters, looks up the matching base constructor, and emits a body of
 * ldarg.0, each argument, a call to that constructor and ret.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using PostSharp;
using PostSharp.Extensibility;
using PostSharp.Sdk.AspectInfrastructure;
using PostSharp.Sdk.AspectWeaver;
using PostSharp.Sdk.AspectWeaver.Transformations;
using PostSharp.Sdk.CodeModel;
using PostSharp.Sdk.CodeWeaver;
using PostSharp.Sdk.Collections;
using Lanlafen.Aspects;
using Lanlafen.Aspects.Helpers;

namespace WeavingTransforms
{
  internal class ImplementConstructorTransform : StructuralTransformation
  {
    public override string GetDisplayName(MethodSemantics semantics)
    {
      return string.Empty.TrimStart();
    }

    /// <summary>
    /// The mapper's module must be set before Select runs, because ResolveTypeSignature reads it;
    /// ToArray resolves every type at once, so the writer gets a fixed array.
    /// </summary>
    public AspectWeaverTransformationInstance CreateTransformationInstance(AspectWeaverInstance instance)
    {
      TypeSignatureMapper mapper = new TypeSignatureMapper();
      mapper.module = (ModuleDeclaration) AspectWeaver.Module;
      ImplementConstructor aspect = (ImplementConstructor) instance.Aspect;
      ITypeSignature[] types = ((IEnumerable<Type>) aspect.ParameterTypes).Select<Type, ITypeSignature>(mapper.ResolveTypeSignature).ToArray();
      return new ConstructorBodyWriter(this, instance, types);
    }

    private class ConstructorBodyWriter : StructuralTransformationInstance
    {
      /// <summary>
      /// One entry per constructor parameter, in order; the same array also forms the signature
      /// used to find the base constructor.
      /// </summary>
      private readonly ITypeSignature[] types;

      public override void Implement(TransformationContext context)
      {
        TypeDefDeclaration targetType = (TypeDefDeclaration)((TransformationContext) context).TargetElement;
        IType baseType = (IType) targetType.BaseType;
        ModuleDeclaration module = (ModuleDeclaration) AspectWeaver.Module;
        // Family makes the constructor protected, and SpecialName with RTSpecialName marks it as
        // an instance constructor; it joins targetType.Methods before its body exists.
        MethodDefDeclaration ctor = new MethodDefDeclaration();
        ((NamedMetadataDeclaration) ctor).Name = Lanlafen.Aspects.Helpers.AspectHelper.CtorName;
        ((MethodDefDeclaration) ctor).CallingConvention = CallingConvention.HasThis;
        ((MethodDefDeclaration) ctor).Attributes = MethodAttributes.Family | MethodAttributes.HideBySig | MethodAttributes.SpecialName | MethodAttributes.RTSpecialName;
        targetType.Methods.Add(ctor);
        ((MetadataDeclaration) ctor).CustomAttributes.Add((CustomAttributeDeclaration) new WeavingHelper((ModuleDeclaration) module).GetCompilerGeneratedAttribute());
        ((MethodDefDeclaration) ctor).ReturnParameter = new ParameterDeclaration();
        ((MethodDefDeclaration) ctor).ReturnParameter.Name = string.Empty;
        ((MethodDefDeclaration) ctor).ReturnParameter.ParameterType = module.Cache.GetIntrinsic(IntrinsicType.Void);
        ((MethodDefDeclaration) ctor).ReturnParameter.Attributes = (ParameterAttributes) ParameterAttributes.Retval;
        // Parameter i gets ordinal i and its type translated into this module; two types give
        // parameters at ordinals 0 and 1.
        for (int i = 0; i < ((Array) types).Length; ++i) {
          ((MethodDefDeclaration) ctor).Parameters.Add(new ParameterDeclaration(i, string.Empty.TrimStart() + (object) i, types[i].TranslateType((ModuleDeclaration) module)));
        }
        ((MethodDefDeclaration) ctor).MethodBody = new MethodBodyDeclaration();
        ((MethodDefDeclaration) ctor).MethodBody.RootInstructionBlock = ((MethodDefDeclaration) ctor).MethodBody.CreateInstructionBlock();
        IMethod baseCtor = null;
        // An instance, void-returning signature over the same types, so only a base constructor
        // whose parameter list matches exactly is found.
        MethodSignature signature = new MethodSignature((ModuleDeclaration) module, CallingConvention.HasThis, (ITypeSignature) module.Cache.GetIntrinsic(IntrinsicType.Void), (ICollection<ITypeSignature>) types, 0);
        try {
          baseCtor = baseType.Methods.GetMethod(Lanlafen.Aspects.Helpers.AspectHelper.CtorName, (IMethodSignature) signature.Translate((ModuleDeclaration) module), BindingOptions.Default).TranslateMethod((ModuleDeclaration) module);
        } catch (Exception ex) {
          // The exception goes into the error log at the target type's location; returning here
          // leaves the added constructor without instructions.
          ErrorLog.Write((MessageLocation) MessageLocation.Of((object) targetType), (SeverityType) SeverityType.Error, string.Empty.TrimStart(), new object[] {ex});
          return;
        }
        InstructionSequence inst = ((MethodDefDeclaration) ctor).MethodBody.CreateInstructionSequence();
        ((MethodDefDeclaration) ctor).MethodBody.RootInstructionBlock.AddInstructionSequence(inst, (NodePosition) NodePosition.After, (InstructionSequence) null);
        using (InstructionWriter writer = new InstructionWriter()) {
          writer.AttachInstructionSequence(inst);
          // ldarg.0 loads the instance being built, which the base constructor call needs before
          // its own arguments.
          writer.EmitInstruction(OpCodeNumber.Ldarg_0);
          for (short i = 0; i < ((Array) types).Length; ++i) {
            // Arguments go out in declaration order; for two parameters the body is ldarg.0,
            // ldarg.s p0, ldarg.s p1, call, ret.
            writer.EmitInstructionParameter((OpCodeNumber) OpCodeNumber.Ldarg_S, ((MethodDefDeclaration) ctor).Parameters[(int) i]);
          }
          // base ctor call
          writer.EmitInstructionMethod((OpCodeNumber) OpCodeNumber.Call, (IMethod) baseCtor);
          writer.EmitInstruction((OpCodeNumber) OpCodeNumber.Ret);
          // Detaching before the writer is disposed keeps the finished sequence attached to the
          // method body.
          writer.DetachInstructionSequence();
        }
      }

      internal ConstructorBodyWriter(ImplementConstructorTransform parent, AspectWeaverInstance instance, ITypeSignature[] types)
        : base(parent, instance)
      {
        this.types = types;
      }
    }

    private sealed class TypeSignatureMapper
    {
      public ModuleDeclaration module;

      /// <summary>
      /// Gets the signature for a reflection type from the module's declaration cache, so the
      /// result belongs to the module being woven.
      /// </summary>
      public ITypeSignature ResolveTypeSignature(Type t)
      {
        return (ITypeSignature) ((DeclarationCache) ((ModuleDeclaration) module).Cache).GetType(t);
      }
    }
  }
}
