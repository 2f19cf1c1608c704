/*
 * Adds to a woven type a protected instance constructor that takes the parameter types listed on
 * an ImplementConstructor aspect and only passes its arguments on to the base type's constructor
 * with the same signature. The transformation creates one instance per aspect use and resolves the
 * aspect's parameter types through the module cache at that point. Implement then builds the
 * constructor on the target type. For Basic or default license types, it first logs messages that
 * are not repeated, and these messages do not stop the build.
 */
using System;
using System.Linq;
using PostSharp.Sdk.AspectWeaver;
using PostSharp.Sdk.AspectWeaver.Transformations;
using PostSharp.Sdk.CodeModel;
using PostSharp.Sdk.CodeWeaver;
using PostSharp.Sdk.Collections;
using PostSharp.Sdk.AspectInfrastructure;
using PostSharp.Extensibility;
using System.Reflection;
using Lanlafen.Aspects.Weaver;
using Lanlafen.Aspects;
using Lanlafen.Licensing;

namespace AspectWeaving
{
  internal class ConstructorImplementationTransformation : StructuralTransformation
  {
    public override string GetDisplayName(MethodSemantics methodSemantics)
    {
      return "ImplementConstructor";
    }

    public AspectWeaverTransformationInstance CreateTransformationInstance(AspectWeaverInstance aspectWeaverInstance)
    {
      // The aspect must be an ImplementConstructor, or the cast throws. Its parameter types are
      // mapped in order to module type signatures, which fixes both the new constructor's
      // signature and the base constructor that is looked up.
      return new ConstructorImplementationInstance(this, aspectWeaverInstance, ((ImplementConstructor) aspectWeaverInstance.Aspect).ParameterTypes.Select(t => this.AspectWeaver.Module.Cache.GetType(t)).ToArray());
    }

    public ConstructorImplementationTransformation(AspectWeaver aspectWeaver) : base(aspectWeaver)
    {
    }

    private class ConstructorImplementationInstance : StructuralTransformationInstance
    {
      private readonly ITypeSignature[] parameterTypes;

      /// <summary>
      /// The target element is cast to a type definition, so this transformation applies only to
      /// types.
      /// </summary>
      public override void Implement(TransformationContext context)
      {
        var typeDef = (TypeDefDeclaration)context.TargetElement;
        var license = PlugIn.CurrentLicense;

        string errorMessage;

        // Only Basic and default license types get these messages. A null license skips them all.
        if (license != null && new[] { LicenseType.Basic, default(LicenseType) }.Contains(license.LicenseType))
        {
          // A default license type logs as ImportantInfo and Basic logs as Error. In both cases
          // weaving continues below.
          SeverityType severity = license.LicenseType == default(LicenseType) ? SeverityType.ImportantInfo : SeverityType.Error;

          if (typeDef.GenericParameters.Count > 0) {
            errorMessage = String.Format("An error has occurred. The aspect applied to the constructor of '{0}' type is unable to generate code for the constructor for this type, because its static generic type. You can contact <a href=\"http://vendor.example\">the vendor</a> and ask for a feature, or to rewrite the aspect for your task.", license.LicenseType, typeDef.Name);
            // PlugIn.ErrorMessages is shared, so each distinct text is logged once, however many
            // types hit it.
            if (!PlugIn.ErrorMessages.Contains(errorMessage)) {
              PlugIn.ErrorMessages.Add(errorMessage);
              ErrorLog.Write(severity, errorMessage, new object[0]);
            }
          }

          var baseInterfaces = typeDef.GetInterfacesRecursive();
          if (baseInterfaces.Count > 0) {
            ITypeSignature iEntity =  baseInterfaces.OfType<NamedMetadataDeclaration>().FirstOrDefault(a => string.Equals(a.Name, "Lanlafen.Orm.IEntity")) as ITypeSignature;
            if (iEntity != null) {
              // This picks an interface that derives from the entity interface but is not that
              // interface itself.
              ITypeSignature entityInterface = baseInterfaces.FirstOrDefault(t => !t.MatchesReference(iEntity) && t.IsAssignableTo(iEntity));
              if (entityInterface != null) {
                errorMessage = String.Format("An error has occurred. This feature is available only with '{0}'. You can try to upgrade your license to other types. Visit {1} to change your license.", license.LicenseType, ((NamedMetadataDeclaration)entityInterface).Name);
                if (!PlugIn.ErrorMessages.Contains(errorMessage)) {
                  PlugIn.ErrorMessages.Add(errorMessage);
                  ErrorLog.Write(severity, errorMessage, new object[0]);
                }
              }
            }
          }
        }

        IType baseType = typeDef.BaseType;
        ModuleDeclaration module = this.AspectWeaver.Module;
        var attrHelper = new WeavingHelper(module);

        var methodBuilder = new MethodDefDeclaration();
        methodBuilder.Name = ".ctor";
        methodBuilder.CallingConvention = CallingConvention.HasThis;
        // Family makes the constructor protected. SpecialName and RTSpecialName mark it as a
        // runtime constructor, which pairs with the ".ctor" name.
        methodBuilder.Attributes = MethodAttributes.SpecialName | MethodAttributes.HideBySig | MethodAttributes.Family | MethodAttributes.RTSpecialName;

        typeDef.Methods.Add(methodBuilder);
        methodBuilder.CustomAttributes.Add(attrHelper.GetCompilerGeneratedAttribute());

        // A constructor returns void, which is expressed as an unnamed Retval parameter.
        methodBuilder.ReturnParameter = new ParameterDeclaration();
        methodBuilder.ReturnParameter.Name = string.Empty;
        methodBuilder.ReturnParameter.ParameterType = module.Cache.GetIntrinsic(IntrinsicType.Void);
        methodBuilder.ReturnParameter.Attributes = ParameterAttributes.Retval;

        for (int index = 0; index < this.parameterTypes.Length; index++)
        {
          // Parameters are named arg0, arg1 and so on, and each type is translated into the module
          // being woven.
          methodBuilder.Parameters.Add(new ParameterDeclaration(index, "arg" + index, this.parameterTypes[index].TranslateType(module)));
        }

        methodBuilder.MethodBody = new MethodBodyDeclaration();
        methodBuilder.MethodBody.RootInstructionBlock = methodBuilder.MethodBody.CreateInstructionBlock();

        MethodDefDeclaration methodDeclared = methodBuilder;
        IMethod baseCtor = null;

        // Signature of the wanted base constructor: instance, void, same parameter types in order;
        // the signature is created in the module being woven.
        MethodSignature methodSignature = new MethodSignature(module, CallingConvention.HasThis, module.Cache.GetIntrinsic(IntrinsicType.Void), this.parameterTypes, 0);

        try
        {
          // The base constructor is matched by name and by the translated signature. The result is
          // then translated so that it can be referenced from this module. Any exception is logged
          // with the exception and ends Implement before any instruction is written.
          baseCtor = baseType.Methods.GetMethod(".ctor", methodSignature.Translate(module), BindingOptions.Default).TranslateMethod(module);
        }
        catch (Exception ex)
        {
          ErrorLog.Write(SeverityType.Error, "ImplementConstructor error while getting constructor from base entity: {0}", new object[] { ex });
          return;
        }
        InstructionSequence sequence = methodBuilder.MethodBody.CreateInstructionSequence();

        // A null reference node with After places this as the body's single sequence.
        methodBuilder.MethodBody.RootInstructionBlock.AddInstructionSequence(sequence, NodePosition.After, null);

        using (InstructionWriter writer = new InstructionWriter())
        {
          writer.AttachInstructionSequence(sequence);
          // Argument 0 is the new object. It must be loaded before the forwarded arguments so that
          // the base constructor runs on it.
          writer.EmitInstruction(OpCodeNumber.Ldarg_0);
          for (short i = 0; i < this.parameterTypes.Length; i = (short)(i + 1))
          {
            // The loop pushes every declared parameter in order. For example, with two parameter
            // types, the emitted code is ldarg.0, then ldarg.s arg0 and ldarg.s arg1, then call,
            // then ret.
            writer.EmitInstructionParameter(OpCodeNumber.Ldarg_S, methodDeclared.Parameters[i]);
          }

          writer.EmitInstructionMethod(OpCodeNumber.Call, baseCtor);

          writer.EmitInstruction(OpCodeNumber.Ret);

          // The sequence is detached before the writer is disposed at the end of the using block.
          writer.DetachInstructionSequence();
        }
      }

      public ConstructorImplementationInstance(ConstructorImplementationTransformation implementInterfaceMethodsTransformation, AspectWeaverInstance aspectWeaverInstance, ITypeSignature[] parameterTypes) : base(implementInterfaceMethodsTransformation, aspectWeaverInstance)
      {
        this.parameterTypes = parameterTypes;
      }
    }
  }
}
