/*
 * Adds to the target type a protected constructor whose parameters follow the aspect's
 * ParameterTypes and which only passes them on to a base-class constructor with the same parameter
 * list. CreateInstance resolves those types once per aspect instance, and the instance's Implement
 * does the weaving. Under a Basic or Trial license, Implement first reports generic target types
 * and types that implement an interface derived from one named IEntity. PlugIn.ErrorMessages is
 * shared between calls, so each distinct message is logged once. It then builds the method and
 * looks up the base constructor. Finally it emits IL that loads this and each argument, calls that
 * constructor and returns.
 */
namespace ConstructorWeaving
{
  using System;
  using System.Linq;
  using System.Reflection;
  using PostSharp.Extensibility;
  using PostSharp.Sdk.AspectInfrastructure;
  using PostSharp.Sdk.AspectWeaver;
  using PostSharp.Sdk.AspectWeaver.Transformations;
  using PostSharp.Sdk.CodeModel;
  using PostSharp.Sdk.CodeWeaver;
  using PostSharp.Sdk.Collections;
  using Lanlafen.Aspects;
  using Lanlafen.Aspects.Weaver;
  using Lanlafen.Licensing;

  internal class ImplementConstructorTransformation : StructuralTransformation
  {
    public ImplementConstructorTransformation(AspectWeaver aspectWeaver)
      : base(aspectWeaver)
    {
    }

    public override string GetDisplayName(MethodSemantics semantics)
    {
      return $"Implement constructor";
    }

    /// <summary>
    /// Each System.Type in the aspect's ParameterTypes becomes a signature from the module's cache,
    /// kept in the same order, and that order fixes the order of the new constructor's parameters.
    /// </summary>
    public AspectWeaverTransformationInstance CreateInstance(AspectWeaverInstance aspectWeaverInstance)
    {
      var module = (ModuleDeclaration) this.AspectWeaver.Module;
      var aspect = (ImplementConstructor) aspectWeaverInstance.Aspect;
      var parameterTypes = aspect.ParameterTypes
        .Select(t => (ITypeSignature) module.Cache.GetType(t))
        .ToArray();
      return new ImplementConstructorInstance(this, aspectWeaverInstance, parameterTypes);
    }

    private class ImplementConstructorInstance : StructuralTransformationInstance
    {
      /// <summary>
      /// Used twice: to declare the new constructor's parameters and to find the matching base
      /// constructor.
      /// </summary>
      private readonly ITypeSignature[] parameterTypes;

      public ImplementConstructorInstance(ImplementConstructorTransformation transformation,
        AspectWeaverInstance aspectWeaverInstance, ITypeSignature[] parameterTypes)
        : base(transformation, aspectWeaverInstance)
      {
        this.parameterTypes = parameterTypes;
      }

      public override void Implement(TransformationContext context)
      {
        var targetType = (TypeDefDeclaration) context.TargetElement;
        var policy = PlugIn.CurrentLicense;
        // With no current license, all checks are skipped and weaving goes on.
        if (policy != null) {
          var restrictedLicenseTypes = new[] {
            LicenseType.Basic,
            LicenseType.Trial
          };
          if (restrictedLicenseTypes.Contains(policy.Type)) {
            // The same findings are errors for Basic and only informational for Trial, so only
            // Basic can fail the build here.
            var severity = SeverityType.Error;
            if (policy.Type == LicenseType.Trial)
              severity = SeverityType.Info;
            if (targetType.GenericParameters.Count > 0) {
              var message0 = String.Format(Strings.MessageGenericTypeNotSupported, policy.Type, targetType.Name);
              // The message text includes the license type and the type name, so the same type is
              // reported once however many times it is woven.
              if (!PlugIn.ErrorMessages.Contains(message0)) {
                PlugIn.ErrorMessages.Add(message0);
                ErrorLog.Write(severity, message0);
              }
            }
            var interfaces = targetType.GetInterfacesRecursive();
            if (interfaces.Count > 0) {
              // Matches by simple name alone, so an interface called IEntity in any namespace
              // qualifies.
              ITypeSignature iEntity = interfaces.OfType<NamedMetadataDeclaration>()
                .FirstOrDefault(i => i.Name == "IEntity") as ITypeSignature;
              if (iEntity != null) {
                // IEntity itself is excluded, so only a derived interface counts. For a type
                // implementing IOrderEntity : IEntity, the message names IOrderEntity. Only the
                // first match is reported.
                var entityInterface = interfaces
                  .FirstOrDefault(i => !i.MatchesReference(iEntity) && i.IsAssignableTo(iEntity));
                if (entityInterface != null) {
                  var message = String.Format(Strings.MessageTypeImplementsInterface, policy.Type,
                    ((NamedMetadataDeclaration) entityInterface).Name);
                  if (!PlugIn.ErrorMessages.Contains(message)) {
                    PlugIn.ErrorMessages.Add(message);
                    ErrorLog.Write(severity, message);
                  }
                }
              }
            }
          }
        }
        var baseType = (IType) targetType.BaseType;
        var m = new {
          module = (ModuleDeclaration) this.AspectWeaver.Module
        };
        MethodDefDeclaration newMethod;
        IMethod baseMethod;
        {
          // Family makes the constructor protected. SpecialName and RTSpecialName, together with
          // the name .ctor, mark it as an instance constructor.
          newMethod = new MethodDefDeclaration {
            Name = ".ctor",
            CallingConvention = CallingConvention.HasThis,
            Attributes = MethodAttributes.Family 
              | MethodAttributes.HideBySig 
              | MethodAttributes.SpecialName 
              | MethodAttributes.RTSpecialName
          };
          targetType.Methods.Add(newMethod);
          newMethod.CustomAttributes.Add(new WeavingHelper(m.module).GetCompilerGeneratedAttribute());
          newMethod.ReturnParameter = new ParameterDeclaration {
            ParameterType = m.module.Cache.GetIntrinsic(IntrinsicType.Void),
            Attributes = ParameterAttributes.Retval,
            Name = String.Empty
          };
          // Each parameter's index and name come from the running count, so two types give arg0 at
          // index 0 and arg1 at index 1. Each type is translated into the target module.
          foreach (var type in this.parameterTypes)
            newMethod.Parameters.Add(new ParameterDeclaration(newMethod.Parameters.Count,
              $"arg{newMethod.Parameters.Count}", type.TranslateType(m.module)));
          newMethod.MethodBody = new MethodBodyDeclaration();
          newMethod.MethodBody.RootInstructionBlock = newMethod.MethodBody.CreateInstructionBlock();
          // The signature is built in the target module, so an empty parameter list describes the
          // parameterless base constructor.
          var baseSignature = new MethodSignature(m.module, CallingConvention.HasThis,
            m.module.Cache.GetIntrinsic(IntrinsicType.Void), this.parameterTypes, 0);
          // Looks up a base constructor whose parameter types match exactly. If the lookup throws,
          // the exception is logged as an error and Implement returns without emitting any
          // instructions.
          try {
            baseMethod = baseType.Methods.GetMethod(".ctor", baseSignature.Translate(m.module), BindingOptions.Default)
              .TranslateMethod(m.module);
          }
          catch (Exception exception) {
            ErrorLog.Write(SeverityType.Error, "Unable to find base constructor: {0}", new object[] { exception });
            return;
          }
          // The whole body is one instruction sequence appended to the otherwise empty root block.
          var landingInstruction = newMethod.MethodBody.CreateInstructionSequence();
          newMethod.MethodBody.RootInstructionBlock.AddInstructionSequence(landingInstruction,
            NodePosition.After, null);
          {
            InstructionWriter instructionWriter = null;
            try {
              instructionWriter = new InstructionWriter();
              instructionWriter.AttachInstructionSequence(landingInstruction);
              // For two parameters this emits ldarg.0, ldarg.s arg0, ldarg.s arg1, call to the
              // base constructor, ret. The arguments are pushed in declaration order, as the base
              // call expects.
              instructionWriter.EmitInstruction(OpCodeNumber.Ldarg_0);
              for (var index = 0; index < this.parameterTypes.Length; ++index) {
                instructionWriter.EmitInstructionParameter(OpCodeNumber.Ldarg_S,
                  newMethod.Parameters[index]);
              }
              instructionWriter.EmitInstructionMethod(OpCodeNumber.Call, baseMethod);
              instructionWriter.EmitInstruction(OpCodeNumber.Ret);
              instructionWriter.DetachInstructionSequence();
            }
            finally {
              // Disposal runs in finally, so the writer is released even if emitting throws.
              instructionWriter?.Dispose();
            }
          }
          return;
        }
      }
    }
  }
}
