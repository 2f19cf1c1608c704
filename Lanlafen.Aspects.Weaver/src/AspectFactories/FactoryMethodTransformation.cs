/*
 * Weaves into a target type a private static method that forwards its arguments to a matching
 * instance constructor and returns the new object. CreateInstance turns the aspect's parameter
 * types into type signatures from the module cache and hands them to the nested instance.
 * Implement then looks up the constructor with exactly those types and declares the method with
 * debugger and compiler-generated markers and one parameter per type. It emits a body that pushes
 * each argument, calls newobj and returns. If no constructor matches, an error is logged and the
 * type is left unchanged.
 */
using System;
using System.Linq;
using System.Reflection;
using PostSharp.Extensibility;
using PostSharp.Sdk.AspectInfrastructure;
using PostSharp.Sdk.AspectWeaver;
using PostSharp.Sdk.AspectWeaver.Transformations;
using PostSharp.Sdk.CodeModel;
using PostSharp.Sdk.CodeModel.Collections;
using PostSharp.Sdk.CodeWeaver;
using PostSharp.Sdk.Collections;
using Lanlafen.Aspects;
using Lanlafen.Reflection;

namespace AspectFactories
{
  internal partial class FactoryMethodTransformation : StructuralTransformation
  {
    public override string GetDisplayName(MethodSemantics methodSemantics)
    {
      // The placeholder is returned as is; methodSemantics is not used to fill it.
      return "Apply ImplementFactoryMethodAspect on {0}";
    }

    public AspectWeaverTransformationInstance CreateInstance(AspectWeaverInstance instance)
    {
      var module = (ModuleDeclaration)AspectWeaver.Module;
      var x = (ImplementFactoryMethod)instance.Aspect;
      // Order matters: the position of each type here becomes both the constructor parameter
      // position searched for and the factory argument position.
      ITypeSignature[] parameterTypes = x.ParameterTypes.Select(t => (ITypeSignature)module.Cache.GetType(t)).ToArray();
      return new FactoryMethodTransformationInstance(this, instance, parameterTypes);
    }

    private sealed partial class FactoryMethodTransformationInstance
      : StructuralTransformationInstance
    {
      public override void Implement(TransformationContext context)
      {
        TypeDefDeclaration targetType = (TypeDefDeclaration)context.TargetElement;

        // Uses the canonical generic instance so that the constructor lookup and the return type
        // refer to the type over its own generic parameters rather than the bare definition.
        IType type = (IType)GenericHelper.GetCanonicalGenericInstance((IGenericTypeDefinition)targetType);

        ModuleDeclaration module = ((ModuleDeclaration)((AspectWeaverTransformationInstance)this).AspectWeaver.Module);

        WeavingHelper weavingHelper = new WeavingHelper(module);

        // Constructors are instance methods returning void, so the searched signature uses HasThis
        // and a void return with no generic parameters.
        MethodSignature sig = new MethodSignature(module,
                                                  CallingConvention.HasThis,
                                                  module.Cache.GetIntrinsic(IntrinsicType.Void),
                                                  ParameterTypes,
                                                  0);

        IMethod method;

        try
        {
          // A missing constructor surfaces as an exception, which the catch below turns into a
          // logged error.
          method = type.Methods.GetMethod(".ctor",
                                          sig.Translate(module),
                                          BindingOptions.Default);
        }
        catch (Exception e)
        {
          // Returning here happens before the factory method is created or added, so a failed
          // lookup adds no member.
          ErrorLog.Write(SeverityType.Error, "Can not find method {0}", e);
          return;
        }

        MethodDefDeclaration factoryMethod = new MethodDefDeclaration();

        factoryMethod.Name = DelegateHelper.AspectedFactoryMethodName;
        factoryMethod.CallingConvention = CallingConvention.Default;
        factoryMethod.Attributes = MethodAttributes.Private | MethodAttributes.Static;

        targetType.Methods.Add(factoryMethod);

        factoryMethod.ReturnParameter = new ParameterDeclaration();
        factoryMethod.ReturnParameter.ParameterType = type;
        factoryMethod.ReturnParameter.Attributes = ParameterAttributes.Retval;
        factoryMethod.CustomAttributes.Add(weavingHelper.GetDebuggerNonUserCodeAttribute());

        factoryMethod.CustomAttributes.Add(weavingHelper.GetCompilerGeneratedAttribute());

        for (int index = 0;
             index < ParameterTypes.Length;
             index++)
        {

          // Each ordinal equals its index, giving names such as factoryMethodArg_0 and
          // factoryMethodArg_1 for two types.
          ParameterDeclaration parameterDeclaration = new ParameterDeclaration(index,
                                                                               "factoryMethodArg_" +
                                                                               index,
                                                                               ParameterTypes[index]);

          ((OrdinalDeclarationCollection<ParameterDeclaration>)factoryMethod.Parameters).Add(parameterDeclaration);
        }

        MethodBodyDeclaration body = new MethodBodyDeclaration();
        factoryMethod.MethodBody = body;
        InstructionBlock ib = body.CreateInstructionBlock();

        body.RootInstructionBlock = ib;

        // The root block holds this single sequence, and all of the generated code goes into it.
        InstructionSequence end = body.CreateInstructionSequence();
        ib.AddInstructionSequence(end, NodePosition.After, null);

        // this method do not implement custom method because 
        // it is explicitly created to consrtuct object    
        using (InstructionWriter writer = new InstructionWriter())
        {
          writer.AttachInstructionSequence(end);

          // The method is static, so argument 0 is the first parameter. For two types this emits
          // ldarg 0, ldarg 1, then newobj and ret, and newobj takes them in constructor order.
          for (int i = 0;
               i < ParameterTypes.Length;
               i++)
          {
            //emit: push argument
            writer.EmitInstructionParameter(OpCodeNumber.Ldarg, ((OrdinalDeclarationCollection<ParameterDeclaration>)factoryMethod.Parameters)[i]);
          }
          writer.EmitInstructionMethod(OpCodeNumber.Newobj, method);
          writer.EmitInstruction(OpCodeNumber.Ret);
          // Detaches the sequence while the writer is still open, before it is disposed.
          writer.DetachInstructionSequence();
        }
      }
    }
  }
}
