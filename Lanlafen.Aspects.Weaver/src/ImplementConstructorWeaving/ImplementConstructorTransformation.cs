/*
 * Adds a protected constructor to a woven type, as a PostSharp structural transformation, that
 * passes its arguments on to the base type's constructor with the same parameter types.
 * CreateTransformationInstance turns the aspect's parameter types into module type signatures
 * once. The nested instance's Implement then uses them three ways: to declare the new
 * constructor's parameters, to build the signature that finds the base constructor, and to emit
 * the forwarding IL. Before weaving, Implement may write license notices through the shared
 * PlugIn.ErrorMessages list, which keeps each message from being written twice.
 */
#region Using directives

using System;
using System.Diagnostics.CodeAnalysis;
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
using LicenseType = Lanlafen.Licensing.LicenseType;

#endregion

namespace ImplementConstructorWeaving
{
  [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification="Instantiaded by PostSharp infrastructure.")]
  internal partial class ImplementConstructorTransformation : StructuralTransformation
  {
    public override string GetDisplayName(MethodSemantics semantic)
    {
      return "ImplementConstructor transformation";
    }

    public AspectWeaverTransformationInstance CreateTransformationInstance(AspectWeaverInstance aspectWeaverInstance)
    {
      ModuleDeclaration module = AspectWeaver.Module;
      var aspect = (Lanlafen.Aspects.ImplementConstructor) aspectWeaverInstance.Aspect;
      // Each aspect-supplied type is mapped through the module cache in order, so entry i becomes
      // parameter i of both the new constructor and the base lookup signature.
      ITypeSignature[] parameterTypes = aspect.ParameterTypes.Select(module.Cache.GetType).ToArray();
      return new ImplementConstructorInstance(this, aspectWeaverInstance, parameterTypes);
    }

    /// <summary>
    /// Task to implement a constructor that calls the base type constructor.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification="")]
    private partial class ImplementConstructorInstance : StructuralTransformationInstance
    {
      public override void Implement(TransformationContext transformationContext)
      {
        var type = (TypeDefDeclaration) transformationContext.TargetElement;
        LicenseInfo license = PlugIn.CurrentLicense;
        if (license != null) {
          // The second slot keeps the enum's default value, so the check below matches both Basic
          // and the default license type.
          LicenseType[] LicenseTypes = new LicenseType[2];
          LicenseTypes[0] = LicenseType.Basic;
          if (LicenseTypes.Contains(license.Type)) {
            // The default license type is written as information, and Basic as an error.
            SeverityType severity = license.Type == default(LicenseType) ? SeverityType.Info : SeverityType.Error;
            // Generic target types get a notice that names the license type and the type.
            if (type.GenericParameters.Count > 0) {
              var message = string.Format(Strings.LicenseNotification, license.Type, type.Name);
              // PlugIn.ErrorMessages is shared across instances, so each distinct message is
              // logged once however many types trigger it.
              if (!PlugIn.ErrorMessages.Contains(message)) {
                PlugIn.ErrorMessages.Add(message);
                ErrorLog.Write(severity, message);
              }
            }
            Set<ITypeSignature> interfaces = type.GetInterfacesRecursive();
            if (interfaces.Count > 0) {
              // Looks for an interface named IEntity in the type's recursive interface set.
              var iEntity = interfaces.OfType<NamedMetadataDeclaration>().FirstOrDefault(t => t.Name == "IEntity") as ITypeSignature;
              if (iEntity != null) {
                // Picks the first other interface that is assignable to IEntity; if one exists, a
                // notice naming it is written.
                var overridedType = interfaces.FirstOrDefault(t => !t.MatchesReference(iEntity) && t.IsAssignableTo(iEntity));
                if (overridedType != null) {
                  var message = string.Format(Strings.StandartLicenseNotification, license.Type, ((NamedMetadataDeclaration) overridedType).Name);
                  if (!PlugIn.ErrorMessages.Contains(message)) {
                    PlugIn.ErrorMessages.Add(message);
                    ErrorLog.Write(severity, message);
                  }
                }
              }
            }
          }
        }

        var baseType = (IType) type.BaseType;
        ModuleDeclaration module = AspectWeaver.Module;
        // Family makes the constructor protected, and SpecialName with RTSpecialName mark it as an
        // instance constructor, matching the HasThis calling convention.
        var constructor = new MethodDefDeclaration { Name = Constructors.Constructor, 
                                                     CallingConvention = CallingConvention.HasThis, 
                                                     Attributes = MethodAttributes.Family | MethodAttributes.HideBySig | MethodAttributes.SpecialName | MethodAttributes.RTSpecialName,
                                   };
        type.Methods.Add(constructor);
        constructor.CustomAttributes.Add(new WeavingHelper(module).GetCompilerGeneratedAttribute());
        constructor.ReturnParameter = new ParameterDeclaration { Name = string.Empty, 
                                                                 ParameterType = module.Cache.GetIntrinsic(IntrinsicType.Void), 
                                                                 Attributes = ParameterAttributes.Retval };
        // Parameters are named arg0, arg1 and so on, with their types translated into this module.
        for(int i = 0; i<parameterTypes.Length; i++)
          constructor.Parameters.Add(new ParameterDeclaration(i, "arg" + i, parameterTypes[i].TranslateType(module)));
       
        constructor.MethodBody = new MethodBodyDeclaration();
        constructor.MethodBody.RootInstructionBlock = constructor.MethodBody.CreateInstructionBlock();

        IMethod implementConstructor = null;
        // The signature's owning module is the first parameter type's module when there is one,
        // otherwise the current module. It is translated into the current module before the
        // lookup.
        var signature = new MethodSignature(parameterTypes.Length > 0 ? parameterTypes[0].Module : module,
                                            CallingConvention.HasThis,
                                            module.Cache.GetIntrinsic(IntrinsicType.Void),
                                            parameterTypes,
                                            0);
        // A base constructor that can't be found shows up as an exception; it is logged as an
        // error and this type's IL is not emitted.
        try {
          implementConstructor = baseType.Methods.GetMethod(Constructors.Constructor, signature.Translate(module), BindingOptions.Default)
                                   .TranslateMethod(module);
        }
        catch (Exception e) {
          ErrorLog.Write(SeverityType.Error, Strings.ErrorConstructorNotFound, e);
          return;
        }

        InstructionSequence instructionSequence = constructor.MethodBody.CreateInstructionSequence();
        constructor.MethodBody.RootInstructionBlock.AddInstructionSequence(instructionSequence, NodePosition.After, null);

        using (var instructionWriter = new InstructionWriter()) {
          instructionWriter.AttachInstructionSequence(instructionSequence);
          // Pushes this, then each parameter in order, then calls the base constructor
          // non-virtually. For two parameters this gives ldarg.0, ldarg.s arg0, ldarg.s arg1,
          // call, ret.
          instructionWriter.EmitInstruction(OpCodeNumber.Ldarg_0);
          for(short i = 0; i<parameterTypes.Length; i++)
            instructionWriter.EmitInstructionParameter(OpCodeNumber.Ldarg_S, constructor.Parameters[i]);
          instructionWriter.EmitInstructionMethod(OpCodeNumber.Call, implementConstructor);
          instructionWriter.EmitInstruction(OpCodeNumber.Ret);
          // Detaches the sequence before the writer is disposed, so the written instructions stay
          // in the method body.
          instructionWriter.DetachInstructionSequence();
        }
      }
    }
  }
}
