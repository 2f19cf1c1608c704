/*
 * Adds to the target type a private static method that takes the parameter types listed by the
 * ImplementFactoryMethod aspect, passes its arguments to the matching constructor and returns the
 * new object. CreateTransformationInstance maps the aspect's reflection types to module type
 * signatures through TypeSignatureMapper and hands them to FactoryMethodInstance. Implement then
 * looks up the constructor with that signature, adds the method and emits its body. If the
 * constructor lookup throws, an error is logged against the type and no method is added.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using PostSharp.Sdk.CodeModel;
using PostSharp.Sdk.CodeWeaver;
using PostSharp.Sdk.Collections;
using PostSharp.Extensibility;
using PostSharp.Sdk.AspectInfrastructure;
using PostSharp.Sdk.AspectWeaver.Transformations;
using PostSharp.Sdk.AspectWeaver;
using PostSharp;
using Lanlafen.Aspects;
using Lanlafen.Aspects.Helpers;
using LicenseSupport;

namespace FactoryMethodWeaving {
	/// <summary>
	/// Adds a static method to declaring type, bound to constructor of this type.
	/// </summary>
	[LicenseProvider(typeof(Licensing2.LicenseProviderTarget))]
  internal partial class FactoryMethodTransformation : StructuralTransformation {
    /// <inheritdoc />
    [MethodImpl(MethodImplOptions.NoInlining)]
    public override string GetDisplayName(MethodSemantics e) {
      return Resources.ResourceStrings.ti3spmQgf4(134);
    }
    
    /// <inheritdoc />
    [MethodImpl(MethodImplOptions.NoInlining)]
    public AspectWeaverTransformationInstance CreateTransformationInstance(AspectWeaverInstance aspectWeaverInstance) 
    {
      TypeSignatureMapper mapper = new TypeSignatureMapper();
      // The module must be set before any mapping, because MapToTypeSignature resolves types
      // through its cache.
      mapper.module = (ModuleDeclaration) AspectWeaver.Module;
      ImplementFactoryMethod aspect = (ImplementFactoryMethod) aspectWeaverInstance.Aspect;
      // ToArray runs every mapping now, so an unmappable type fails here rather than later. The
      // order of aspect.ParameterTypes sets both the constructor lookup and the parameter order of
      // the new method.
      ITypeSignature[] parameterTypes = aspect.ParameterTypes.Select(mapper.MapToTypeSignature).ToArray();
      return new FactoryMethodInstance(this, aspectWeaverInstance, parameterTypes);
    }
    
    /// <summary>
    /// Private transformation instance.
    /// </summary>
    [LicenseProvider(typeof(Licensing2.LicenseProviderTarget))]
    private partial class FactoryMethodInstance : StructuralTransformationInstance {
      /// <inheritdoc />
      [MethodImpl(MethodImplOptions.NoInlining)]
      public override void Implement(TransformationContext context) 
  {
        TypeDefDeclaration type = (TypeDefDeclaration) context.TargetElement;
        // The return type and the constructor lookup both use this form of the type.
        IType targetMember = (IType) GenericHelper.GetCanonicalGenericInstance(type);
        ModuleDeclaration module = (ModuleDeclaration) AspectWeaver.Module;
        WeavingHelper helper = new WeavingHelper(module);
        // Shaped like an instance constructor signature, with this-call convention and a void
        // return, so that it can be matched against the type's constructors by name.
        MethodSignature newMethodSignature = new MethodSignature(
          module, 
          CallingConvention.HasThis, 
          module.Cache.GetIntrinsic(IntrinsicType.Void), 
          parameterTypes, 
          0
        );
        IMethod factoryMethod;
        try {
          // Any exception from the lookup is logged as an error on the type, and the method
          // returns before anything is added, leaving the type unchanged.
          factoryMethod = targetMember.Methods.GetMethod(AspectHelper.CtorName, newMethodSignature.Translate(module), BindingOptions.Default);
        } catch (Exception error) {
          ErrorLog.Write(MessageLocation.Of(type), SeverityType.Error, Resources.ResourceStrings.ti3spmQgf4(192), error);
          return;
        }
        MethodDefDeclaration newMethod = new MethodDefDeclaration();
        newMethod.Name = AspectHelper.AspectedFactoryMethodName;
        newMethod.CallingConvention = CallingConvention.Default;
        // Private and static, so only code inside the type can call it and it needs no instance.
        newMethod.Attributes = MethodAttributes.Private|MethodAttributes.Static;
        type.Methods.Add(newMethod);
        newMethod.ReturnParameter = new ParameterDeclaration();
        newMethod.ReturnParameter.ParameterType = targetMember;
        newMethod.ReturnParameter.Attributes = ParameterAttributes.Retval;
        /* [DebuggerNonUserCode] */ newMethod.CustomAttributes.Add(helper.GetDebuggerNonUserCodeAttribute());
        /* [CompilerGenerated] */ newMethod.CustomAttributes.Add(helper.GetCompilerGeneratedAttribute());
        for (int i = 0; i < parameterTypes.Length; i++) {
          // The name is a resource prefix plus the index, and the ordinal i matches the
          // parameter's position.
          ParameterDeclaration newParameter = new ParameterDeclaration(i, Resources.ResourceStrings.ti3spmQgf4(202) + i, parameterTypes[i]);
          newMethod.Parameters.Add(newParameter);
        }
        // Generating method body:
        MethodBodyDeclaration methodBody = new MethodBodyDeclaration();
        newMethod.MethodBody = methodBody;
        InstructionBlock block = methodBody.CreateInstructionBlock();
        methodBody.RootInstructionBlock = block;
        InstructionSequence sequence = methodBody.CreateInstructionSequence();
        block.AddInstructionSequence(sequence, NodePosition.After, null);
        using (InstructionWriter writer = new InstructionWriter()) {
          writer.AttachInstructionSequence(sequence);
          // The method is static, so argument 0 is the first parameter, not this. With two
          // parameters it emits ldarg 0, ldarg 1, newobj, ret.
          for (short i = 0; i < parameterTypes.Length; i++) {
            writer.EmitInstructionParameter(OpCodeNumber.Ldarg, newMethod.Parameters[i]);
          }
          // new T(args)
          writer.EmitInstructionMethod(OpCodeNumber.Newobj, factoryMethod);
          // end
          writer.EmitInstruction(OpCodeNumber.Ret);
          // Detaches the sequence before the using block disposes the writer.
          writer.DetachInstructionSequence();
        }
      }
    }

    /// <summary>
    /// Maps types to type signatures of the module.
    /// </summary>
    [LicenseProvider(typeof(Licensing2.LicenseProviderTarget))]
    private sealed partial class TypeSignatureMapper {
      /// <summary>
      /// Initializes new instance of this class.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      public TypeSignatureMapper() {
        // LicenseManager.Validate throws a LicenseException if no valid license is granted for
        // this type, so construction fails before the mapper can be used.
        LicenseManager.Validate(typeof(TypeSignatureMapper));
        FlowGuard.uZI3wOozRZqtF();
      }
      
      /// <summary />
      [MethodImpl(MethodImplOptions.NoInlining)]
      public ITypeSignature MapToTypeSignature(Type t) 
  {
        // Depends on the module field having been set, as CreateTransformationInstance does.
        return module.Cache.GetType(t);
      }
    }
  }
}
