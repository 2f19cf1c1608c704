/*
 * Adds to a target type a protected constructor whose parameter types come from the aspect and
 * which only forwards its arguments to the base type's constructor with the same signature.
 * CreateTransformation resolves the aspect's parameter types in the weaver's module and hands them
 * to a ConstructorBuilder. Its Implement method declares the constructor, its parameters and body.
 * The body loads this and each argument in order, calls the matching base constructor and returns.
 * If no base constructor resolves, an error is logged against the type and no instructions are
 * emitted.
 */
using System;
using System.Linq;
using App.Licensing;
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
using FieldAttributes=System.Reflection.FieldAttributes;
using MethodAttributes=System.Reflection.MethodAttributes;
using ParameterAttributes=System.Reflection.ParameterAttributes;

namespace ConstructorAspects
{
  internal partial class ImplementConstructorTransformation : StructuralTransformation
  {
    /// <summary>
    /// The name is one fixed resource string whatever semantics are passed in.
    /// </summary>
    public override string GetDisplayName(MethodSemantics e)
    {
      return Strings.ImplementSingleConstructorTransformation;
    }

    public AspectWeaverTransformationInstance CreateTransformation(AspectWeaverInstance e)
    {
      var aspect = (ImplementConstructor)e.Aspect;
      ITypeSignature[] sigArray;

      var module = (ModuleDeclaration) AspectWeaver.Module;
      // Types are resolved in order, so sigArray matches ParameterTypes position by position; two
      // aspect types give a two-parameter constructor.
      sigArray = aspect.ParameterTypes
        .Select(t => module.Cache.GetType(t))
        .ToArray();
      return new ConstructorBuilder(this, e, sigArray);
    }

    private partial class ConstructorBuilder : StructuralTransformationInstance
    {
      public override void Implement(TransformationContext context)
      {
        LicenseValidator.GetHostObject().CompleteHost();

        TypeDefDeclaration type = (TypeDefDeclaration) context.TargetElement;
        IType baseType = type.BaseType;

        var module = (ModuleDeclaration) AspectWeaver.Module;

        WeavingHelper helper = new WeavingHelper(module);

        MethodDefDeclaration constructor = new MethodDefDeclaration();
        constructor.Name = AspectHelper.CtorName;
        constructor.CallingConvention = CallingConvention.HasThis;
        // Family makes the constructor protected, and SpecialName with RTSpecialName marks it as
        // an instance constructor.
        constructor.Attributes = System.Reflection.MethodAttributes.RTSpecialName | System.Reflection.MethodAttributes.HideBySig | System.Reflection.MethodAttributes.SpecialName | System.Reflection.MethodAttributes.Family;

        type.Methods.Add(constructor);

        constructor.CustomAttributes.Add(helper.GetCompilerGeneratedAttribute());

        constructor.ReturnParameter = new ParameterDeclaration();
        constructor.ReturnParameter.Name = string.Empty;
        constructor.ReturnParameter.ParameterType = module.Cache.GetIntrinsic(IntrinsicType.Void);
        constructor.ReturnParameter.Attributes = ParameterAttributes.Retval;

        // Parameters are named by position as P0, P1 and so on, each type translated into this
        // module.
        for (int i = 0; i < sigArray.Length; i++)
        {
          constructor.Parameters.Add(
            new ParameterDeclaration(i, "P" + i, sigArray[i].TranslateType(module)));
        }

        constructor.MethodBody = new MethodBodyDeclaration();
        constructor.MethodBody.RootInstructionBlock = constructor.MethodBody.CreateInstructionBlock();

        IMethod baseConstructor;
        // The signature's module comes from the first parameter type, or from this module when
        // there are no parameter types.
        MethodSignature signature = new MethodSignature(sigArray.Length > 0 ? (ModuleDeclaration) ((IModuleElement) sigArray[0]).Module : module,
          CallingConvention.HasThis,
          module.Cache.GetIntrinsic(IntrinsicType.Void), sigArray, 0);
        // The base constructor must match the parameter types exactly; the found method is
        // translated so the call refers to it from this module.
        try
        {
          baseConstructor = baseType
            .Methods
            .GetMethod(AspectHelper.CtorName, signature.Translate(module), BindingOptions.Default)
            .TranslateMethod(module);
        }
        catch (Exception e)
        {
          // Any failure in lookup or translation lands here, and the method returns before the
          // body gets instructions.
          ErrorLog.Write(MessageLocation.Of(type), SeverityType.Error, Strings.NoParameterlessCtorFound, new object[] {e});
          return;
        }

        InstructionSequence seq = constructor.MethodBody.CreateInstructionSequence();
        constructor.MethodBody.RootInstructionBlock.AddInstructionSequence(seq, NodePosition.After, null);

        using (InstructionWriter writer = new InstructionWriter())
        {
          writer.AttachInstructionSequence(seq);
          // Argument 0 of an instance constructor is this, which the base call needs first.
          writer.EmitInstruction(OpCodeNumber.Ldarg_0);

          // With two parameters the sequence is ldarg.0, P0, P1, call base, ret.
          for (int i = 0; i < sigArray.Length; i++)
            writer.EmitInstructionParameter(OpCodeNumber.Ldarg_S, constructor.Parameters[i]);

          writer.EmitInstructionMethod(OpCodeNumber.Call, baseConstructor);
          writer.EmitInstruction(OpCodeNumber.Ret);
          writer.DetachInstructionSequence();
        }
      }
    }
  }
}
