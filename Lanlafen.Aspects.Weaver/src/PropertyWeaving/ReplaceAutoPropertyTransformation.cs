/*
 * Rewrites the body of an auto-property accessor so that, instead of touching its backing field,
 * it calls a generic handler method on the declaring type, passing the property name and, for
 * setters, the new value. CreateInstance builds one ReplaceAutoPropertyInstance per aspect,
 * carrying the handler suffix, and Implement does all the work for each accessor it targets.
 * Implement works out whether the accessor is a getter or setter and finds its property. It also
 * works out the name to report for explicit interface implementations or properties hiding a base
 * property. It then emits the call and marks the backing field for removal. GetOptions asks for
 * the rewrite to be applied at call sites.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using PostSharp.Sdk.AspectInfrastructure;
using PostSharp.Sdk.AspectWeaver;
using PostSharp.Sdk.AspectWeaver.Transformations;
using PostSharp.Sdk.CodeModel;
using PostSharp.Sdk.CodeModel.SerializationTypes;
using PostSharp.Sdk.CodeModel.TypeSignatures;
using PostSharp.Sdk.Collections;
using PostSharp.Sdk.Extensibility;
using PostSharp.Sdk.Extensibility.Tasks;
using Lanlafen.Aspects;
using Lanlafen.Core;
using System.Linq;
using ad;
using ag;

namespace PropertyWeaving
{
  [LicenseProvider(typeof (LicenseTarget))]
  internal class ReplaceAutoPropertyTransformation : MethodBodyTransformation
  {
    /// <summary>
    /// The same display name is returned whatever the method semantics.
    /// </summary>
    public override string GetDisplayName(MethodSemantics semantics)
    {
      return "Replace-Auto-Property";
    }

    /// <summary>
    /// The cast throws if the aspect is not a ReplaceAutoProperty, and its HandlerMethodSuffix is
    /// captured here so every accessor woven by this instance uses the same handler names.
    /// </summary>
    public AspectWeaverTransformationInstance CreateInstance(AspectWeaverInstance aspectWeaverInstance)
    {
      var aspect = (ReplaceAutoProperty) aspectWeaverInstance.Aspect;
      string methodNameSuffix = aspect.HandlerMethodSuffix;
      return new ReplaceAutoPropertyInstance(this, aspectWeaverInstance, methodNameSuffix);
    }

    #region Nested type: ReplaceAutoPropertyInstance

    [LicenseProvider(typeof (LicenseTarget))]
    private class ReplaceAutoPropertyInstance : MethodBodyTransformationInstance
    {
      /// <summary>
      /// Appended to "Read" or "Write" to form the handler method name looked up in Implement.
      /// </summary>
      private readonly string methodNameSuffix;

      public override void Implement(MethodBodyTransformationContext context)
      {
        // Accessors are named like get_X or set_X, so names with no underscore, or starting with
        // one, are left untouched.
        var method = (MethodDefDeclaration) context.TargetElement;
        var declaringType = (TypeDefDeclaration) method.DeclaringType;
        var separatorIndex = method.Name.IndexOf('_');
        if (separatorIndex <= 0)
          return;
        var module = (ModuleDeclaration) AspectWeaver.Module;
        // A void return marks a setter; every other accessor is treated as a getter.
        var processSetter = method.ReturnParameter.ParameterType == module.Cache.GetIntrinsic(IntrinsicType.Void);
        // An explicit interface implementation is emitted as a private, newslot, virtual method
        // that implements an interface method.
        var isExplicitImplementation = method.InterfaceImplementations.Count > 0
          && method.IsNew
          && method.IsVirtual
          && method.Visibility == PostSharp.Reflection.Visibility.Private;

        // Chosen so that Single below matches the property whose setter or getter is this method;
        // Single throws unless exactly one property matches.
        var accessorOf = processSetter
          ? new Func<MethodDefDeclaration, PropertyDeclaration, bool>(isSetter)
          : new Func<MethodDefDeclaration, PropertyDeclaration, bool>(isGetter);
        var theProperty = Enumerable.Single<PropertyDeclaration>(declaringType.Properties,
          DelegateBindExtensions.Bind(accessorOf, method));
        var name = theProperty.Name;
        var hidesBaseProperty = false;
        // A non-virtual accessor whose name is also found as a property on the base type counts as
        // hiding that property.
        if (!isExplicitImplementation) {
          var baseType = (TypeDefDeclaration) declaringType.BaseType.GetTypeDefinition();
          var backing = (GenericPropertyReference) baseType.FindProperty(name);
          if (backing != null && !method.IsVirtual)
            hidesBaseProperty = true;
        }
        // Keeps the declared property name for finding the backing field, since name may be
        // replaced below.
        var propertyName = name;

        if (isExplicitImplementation) {
          var interfaceMethod = Enumerable.Single(method.InterfaceImplementations).ImplementedMethod.GetMethodDefinition();
          var interfaceType = (TypeDefDeclaration) interfaceMethod.DeclaringType;
          var interfaceProperty = Enumerable.Single<PropertyDeclaration>(interfaceType.Properties,
            DelegateBindExtensions.Bind(accessorOf, interfaceMethod));
          // For explicit implementations the reported name is built from the interface's short
          // name and the interface property's name, so the explicit property can be told apart
          // from other members of the same name.
          name = string.Format(MessageResources.aky(978), interfaceType.ShortName, interfaceProperty.Name);
        }
        else if (hidesBaseProperty)
          name = string.Format(MessageResources.aky(996), declaringType.ShortName, name);

        // Done only while weaving the getter, so a property with both accessors gets a single
        // OverrideFieldName attribute carrying the reported name. It is added before the
        // backing-field check, so it stays even when the method returns early below.
        if ((isExplicitImplementation || hidesBaseProperty) && !processSetter) {
          var overrideFieldName = module.FindType(typeof (OverrideFieldNameAttribute));
          var nameAttribute =
            new CustomAttributeDeclaration((IMethod) module.FindMethod(overrideFieldName, ".ctor", 1));
          nameAttribute.ConstructorArguments.Add(new MemberValuePair(MemberKind.Parameter, 0, "Name",
            IntrinsicSerializationType.CreateValue(module, name)));
          theProperty.CustomAttributes.Add(nameAttribute);
        }

        // Tries the C# compiler's auto-property field name first, then a second pattern; if
        // neither exists the property is not an auto-property this code knows about and the body
        // is left unchanged.
        var fieldName = string.Format("<{0}>k__BackingField", propertyName);
        var backingField = declaringType.Fields.GetByName(fieldName);
        if (backingField == null) {
          fieldName = string.Format(MessageResources.aky(1084), propertyName);
          backingField = declaringType.Fields.GetByName(fieldName);
          if (backingField == null)
            return;
        }

        var generatedProperty = module.FindType(typeof (CompilerGeneratedAttribute),
          BindingOptions.Default);
        var generatedAttribute =
          new CustomAttributeDeclaration((IMethod) module.FindMethod(generatedProperty, ".ctor", 0));
        // Marks the rewritten accessor as compiler-generated and non-user code, so debuggers step
        // over it.
        method.CustomAttributes.Add(generatedAttribute);

        var debuggerProperty = module.FindType(typeof (DebuggerNonUserCodeAttribute),
          BindingOptions.Default);
        var debuggerAttribute =
          new CustomAttributeDeclaration((IMethod) module.FindMethod(debuggerProperty, ".ctor", 0));
        method.CustomAttributes.Add(debuggerAttribute);

        var methodBody = method.MethodBody;
        // The emitted code pushes at most three values (this, the name, the value).
        methodBody.MaxStack = 8;
        var readInstructionBlock = methodBody.CreateInstructionBlock();
        var instructionSequence = methodBody.CreateInstructionSequence();
        readInstructionBlock.AddInstructionSequence(instructionSequence, NodePosition.After, null);
        InstructionBlock parentBlock = null;
        // Searches all descendant blocks and keeps the last one whose comment matches; the new
        // block is appended after it, or after the root's children when there is none.
        var childBlocks = methodBody.RootInstructionBlock.GetChildrenEnumerator(true);
        while (childBlocks.MoveNext()) {
          var childBlock = childBlocks.Current;
          if (childBlock.Comment == MessageResources.aky(1124))
            parentBlock = childBlock;
        }
        if (parentBlock == null)
          parentBlock = methodBody.RootInstructionBlock;
        parentBlock.AddChildBlock(readInstructionBlock, NodePosition.After, null);

        using (var instructionWriter = new InstructionWriter()) {
          instructionWriter.AttachInstructionSequence(instructionSequence);
          // Emits this.Read<suffix><T>(name) for a getter or this.Write<suffix><T>(name, value)
          // for a setter, then returns. For example, a plain string property Title with suffix
          // "Property" becomes ReadProperty<string>("Title").
          instructionWriter.EmitInstruction(OpCodeNumber.Ldarg_0);
          instructionWriter.EmitInstructionString(OpCodeNumber.Ldstr, (LiteralString) name);
          if (processSetter)
            instructionWriter.EmitInstruction(OpCodeNumber.Ldarg_1);
          ITypeSignature result;
          ITypeSignature[] formal;
          if (processSetter) {
            result = module.Cache.GetIntrinsic(IntrinsicType.Void);
            formal = new ITypeSignature[2];
            formal[0] = module.Cache.GetIntrinsic(IntrinsicType.String);
            formal[1] = GenericParameterTypeSignature.GetInstance(module, 0, GenericParameterKind.Method);
          }
          else {
            result = module.Cache.GetGenericParameter(0, GenericParameterKind.Method);
            formal = new ITypeSignature[1];
            formal[0] = module.Cache.GetIntrinsic(IntrinsicType.String);
          }
          // The last argument declares one method generic parameter, so only the generic handler
          // shapes T Read(string) and void Write(string, T) match.
          var signature = new MethodSignature(module,
            CallingConvention.HasThis, result, formal, 1);
          var helperMethodName = (processSetter ? "Write" : "Read") + methodNameSuffix;
          var helperMethod = (GenericMethodReference) declaringType.FindMethod(helperMethodName, signature);
          // Missing handlers abort weaving with an exception that carries no message.
          if (helperMethod == null)
            throw new InvalidOperationException();
          // If the handler itself has been redirected by the aspect infrastructure, the call goes
          // to the redirected declaration, keeping the original generic map.
          var redirectedMethod = (MethodDefDeclaration) AspectInfrastructureTask.GetRedirectedDeclaration(
            (IMetadataDeclaration) helperMethod.Method, true);
          if (redirectedMethod != null)
            helperMethod = new GenericMethodReference(redirectedMethod, helperMethod.GenericMap);
          var methodSpecs = ((MethodDefDeclaration) helperMethod.Method).MethodSpecs;
          // Instantiates the handler's generic parameter with the backing field's type and
          // translates the instance into the current module.
          formal = new ITypeSignature[1];
          formal[0] = backingField.FieldType;
          var methodSpec = (MethodSpecDeclaration) ((MethodSpecDeclaration) methodSpecs.GetGenericInstance(formal, true)).Translate(module);
          instructionWriter.EmitInstructionMethod(OpCodeNumber.Call, methodSpec);
          instructionWriter.EmitInstruction(OpCodeNumber.Ret);
          instructionWriter.DetachInstructionSequence();
        }

        try {
          // With the accessor no longer reading or writing the field, the field is queued for
          // removal. Any exception raised here is discarded, so the rewritten body is kept either
          // way.
          var project = (Project) Transformation.AspectWeaver.AspectWeaverTask.Project;
          RemoveTask.GetTask(project).MarkForRemoval(backingField);
        }
        catch {
        }
      }

      public override MethodBodyTransformationOptions GetOptions(MetadataDeclaration method,
        MethodSemantics semantics)
      {
        // The same option is returned for every method and semantics.
        var result = MethodBodyTransformationOptions.RedirectOnCallSite;
        return result;
      }

      /// <summary>
      /// Serves as the predicate for finding the property that a setter belongs to.
      /// </summary>
      private static bool isSetter(MethodDefDeclaration method, PropertyDeclaration property)
      {
        var result = property.Setter == method;
        return result;
      }

      /// <summary>
      /// Serves as the predicate for finding the property that a getter belongs to.
      /// </summary>
      private static bool isGetter(MethodDefDeclaration method, PropertyDeclaration property)
      {
        var result = property.Getter == method;
        return result;
      }

      public ReplaceAutoPropertyInstance(AspectWeaverTransformation aspectWeaverTransformation,
        AspectWeaverInstance instance, string methodNameSuffix)
        : base(aspectWeaverTransformation, instance)
      {
        this.methodNameSuffix = methodNameSuffix;
      }
    }

    #endregion
  }
}
