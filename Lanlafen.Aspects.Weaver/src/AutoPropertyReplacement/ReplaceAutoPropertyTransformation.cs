/*
 * Replaces the body of a compiler-generated property accessor with a call to a generic handler
 * method on the same type, so property reads and writes go through that handler instead of an
 * auto-property backing field. CreateTransformationInstance builds a per-aspect instance carrying
 * the aspect's handler suffix. Implement finds the property that owns the accessor, works out the
 * name passed to the handler, and emits the new IL. It also tags the accessor with
 * CompilerGenerated and DebuggerNonUserCode attributes and marks the backing field for removal.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using PostSharp.Reflection;
using PostSharp.Sdk.AspectInfrastructure;
using PostSharp.Sdk.AspectWeaver;
using PostSharp.Sdk.AspectWeaver.Transformations;
using PostSharp.Sdk.CodeModel;
using PostSharp.Sdk.CodeModel.SerializationTypes;
using PostSharp.Sdk.CodeModel.TypeSignatures;
using PostSharp.Sdk.Collections;
using PostSharp.Sdk.Extensibility.Tasks;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Lanlafen.Aspects;
using Lanlafen.Core;
using ad;
using ag;
using Project = PostSharp.Sdk.Extensibility.Project;

namespace AutoPropertyReplacement
{
  [LicenseProvider(typeof (AspectLicenseProvider))]
  internal partial class ReplaceAutoPropertyTransformation : MethodBodyTransformation
  {
    /// <summary>
    /// Every accessor gets the same display name, sr, whatever its semantics.
    /// </summary>
    public override string GetDisplayName(MethodSemantics semantics)
    {
      return sr;
    }

    /// <summary>
    /// The cast throws if the weaver instance's aspect is not a ReplaceAutoProperty, so this
    /// transformation must only be attached to that aspect.
    /// </summary>
    public AspectWeaverTransformationInstance CreateTransformationInstance(AspectWeaverInstance aspectWeaverInstance)
    {
      var aspect = (ReplaceAutoProperty) aspectWeaverInstance.Aspect;
      string handlerMethodSuffix = aspect.HandlerMethodSuffix;
      return new ReplaceAutoPropertyInstance(this, aspectWeaverInstance, handlerMethodSuffix);
    }


    // Nested Types
    [LicenseProvider(typeof (AspectLicenseProvider))]
    private partial class ReplaceAutoPropertyInstance : MethodBodyTransformationInstance
    {
      /// <summary>
      /// Leaves the accessor unchanged if its name has no underscore after the first character or
      /// if no backing field is found; otherwise it replaces the whole body.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      public override void Implement(MethodBodyTransformationContext context)
      {
        MethodDefDeclaration target;

        target = (MethodDefDeclaration) context.TargetElement;
        TypeDefDeclaration type = target.DeclaringType;
        // For a name like "get_Name" the index is 3 and the accessor is processed; -1 (no
        // underscore) or 0 (leading underscore) skips it.
        int underscoreIndex = target.Name.IndexOf('_');
        if (underscoreIndex <= 0)
          return;

        var module = this.AspectWeaver.Module;
        // A non-void return marks a getter; a setter returns void.
        bool isGetter = target.ReturnParameter.ParameterType != module.Cache.GetIntrinsic(IntrinsicType.Void);
        // All four conditions must hold for the accessor to count as an explicit interface
        // implementation.
        bool isExplicitImplementation = target.InterfaceImplementations.Count > 0
          && target.IsNew
          && target.IsVirtual
          && target.Visibility == Visibility.Private;

        Func<MethodDefDeclaration, PropertyDeclaration, bool> isAccessor;
        if (isGetter)
          isAccessor = IsGetter;
        else
          isAccessor = IsSetter;

        // Single throws unless exactly one property of the declaring type has this method as its
        // getter or setter.
        var property = type.Properties.Single(isAccessor.Bind(target));
        string propertyName = property.Name;
        bool hidesBaseProperty = false;
        if (!isExplicitImplementation) {
          var baseType = type.BaseType.GetTypeDefinition();
          // A non-virtual accessor whose base type has a property of the same name counts as
          // hiding it.
          if (baseType.FindProperty(propertyName) != null && !target.IsVirtual)
            hidesBaseProperty = true;
        }

        // The unqualified name is kept because the backing-field lookup needs it, while
        // propertyName may be rewritten below.
        string originalPropertyName = propertyName;
        if (isExplicitImplementation) {
          var interfaceMethod = target.InterfaceImplementations.Single().ImplementedMethod.GetMethodDefinition();
          var interfaceType = interfaceMethod.DeclaringType;
          var interfaceProperty = interfaceType.Properties.Single(isAccessor.Bind(interfaceMethod));
          // Qualifies the handler key with the interface's short name and the interface property's
          // name, so two explicit implementations with the same name get different keys.
          propertyName = string.Format(ResourceStrings.ali(978), interfaceType.ShortName, interfaceProperty.Name);
        }
        else if (hidesBaseProperty)
          propertyName = string.Format(ResourceStrings.ali(996), type.ShortName, propertyName);

        // Only the getter path adds the attribute, so the property receives it once even when both
        // accessors are transformed.
        if (isGetter && (isExplicitImplementation || hidesBaseProperty)) {
          var overrideFieldNameType = module.FindType(typeof (OverrideFieldNameAttribute));
          var overrideFieldName = new CustomAttributeDeclaration(module.FindMethod(overrideFieldNameType, ResourceStrings.ali(1014), 1));
          overrideFieldName.ConstructorArguments.Add(new MemberValuePair(MemberKind.Parameter, 0, ResourceStrings.ali(1028),
            IntrinsicSerializationType.CreateValue(module, propertyName)));
          property.CustomAttributes.Add(overrideFieldName);
        }

        // Two field-name patterns are tried in turn; the first match wins.
        var backingField = type.Fields.GetByName(string.Format(ResourceStrings.ali(1040), originalPropertyName));
        if (backingField == null)
          backingField = type.Fields.GetByName(string.Format(ResourceStrings.ali(1084), originalPropertyName));
        if (backingField == null)
          return;

        var compilerGeneratedType = module.FindType(typeof (CompilerGeneratedAttribute), BindingOptions.Default);
        target.CustomAttributes.Add(new CustomAttributeDeclaration(module.FindMethod(compilerGeneratedType, ResourceStrings.ali(1096), 0)));
        var debuggerNonUserCodeType = module.FindType(typeof (DebuggerNonUserCodeAttribute), BindingOptions.Default);
        target.CustomAttributes.Add(new CustomAttributeDeclaration(module.FindMethod(debuggerNonUserCodeType, ResourceStrings.ali(1110), 0)));

        var body = target.MethodBody;
        // The new body pushes at most three values (this, name, value), well within 8.
        body.MaxStack = 8;
        var block = body.CreateInstructionBlock();
        var instructionSequence = body.CreateInstructionSequence();
        block.AddInstructionSequence(instructionSequence, NodePosition.After, null);

        InstructionBlock parentBlock = null;
        // The loop does not break, so the last enumerated block with a matching comment is used;
        // if none matches, the block goes under the root.
        IEnumerator<InstructionBlock> children = body.RootInstructionBlock.GetChildrenEnumerator(true);
        while (children.MoveNext()) {
          var child = children.Current;
          if (child.Comment == ResourceStrings.ali(1124))
            parentBlock = child;
        }
        if (parentBlock == null)
          parentBlock = body.RootInstructionBlock;
        parentBlock.AddChildBlock(block, NodePosition.After, null);

        using (var instructionWriter = new InstructionWriter()) {
          instructionWriter.AttachInstructionSequence(instructionSequence);
          // Emits: load this, load the property key, load the value for setters, call the handler,
          // return. A getter returns the handler's result directly.
          instructionWriter.EmitInstruction(OpCodeNumber.Ldarg_0);
          instructionWriter.EmitInstructionString(OpCodeNumber.Ldstr, (LiteralString) propertyName);
          if (!isGetter)
            instructionWriter.EmitInstruction(OpCodeNumber.Ldarg_1);

          ITypeSignature returnType;
          if (isGetter)
            returnType = module.Cache.GetGenericParameter(0, GenericParameterKind.Method);
          else
            returnType = module.Cache.GetIntrinsic(IntrinsicType.Void);

          ITypeSignature[] parameterTypes;
          if (isGetter)
            parameterTypes = new ITypeSignature[] {
              module.Cache.GetIntrinsic(IntrinsicType.String)
            };
          else
            parameterTypes = new ITypeSignature[] {
              module.Cache.GetIntrinsic(IntrinsicType.String),
              GenericParameterTypeSignature.GetInstance(module, 0, GenericParameterKind.Method)
            };

          // The signature has one method generic parameter: getters need T Handler<T>(string),
          // setters void Handler<T>(string, T).
          var signature = new MethodSignature(module, CallingConvention.HasThis, returnType, parameterTypes, 1);
          string handlerName = string.Concat(isGetter ? ResourceStrings.ali(1166) : ResourceStrings.ali(1156), th);
          GenericMethodReference handler = type.FindMethod(handlerName, signature);
          // A missing handler aborts weaving with an exception rather than leaving a half-built
          // body.
          if (handler == null)
            throw new InvalidOperationException();

          // If the handler has a redirected declaration, that definition is called instead,
          // keeping the original generic map.
          var handlerDefinition = (MethodDefDeclaration) AspectInfrastructureTask.GetRedirectedDeclaration(handler.Method, true);
          if (handlerDefinition != null)
            handler = new GenericMethodReference(handlerDefinition, handler.GenericMap);

          // T is bound to the backing field's type, so for an int field the getter calls
          // Handler<int>(string).
          var handlerInstance = (MethodSpecDeclaration) handler.Method.MethodSpecs
            .GetGenericInstance(new ITypeSignature[] {backingField.FieldType}, true)
            .Translate(module);
          instructionWriter.EmitInstructionMethod(OpCodeNumber.Call, handlerInstance);
          instructionWriter.EmitInstruction(OpCodeNumber.Ret);
          instructionWriter.DetachInstructionSequence();
        }

        // Any exception while marking the field for removal is swallowed, so the rewritten
        // accessor is kept either way.
        try {
          Project project = this.Transformation.AspectWeaver.AspectWeaverTask.Project;
          RemoveTask.GetTask(project).MarkForRemoval(backingField);
        }
        catch {
        }
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      public override MethodBodyTransformationOptions GetOptions(MetadataDeclaration target, MethodSemantics semantics)
      {
        // CompleteMethod means the transformation supplies the whole method body.
        return MethodBodyTransformationOptions.CompleteMethod;
      }


      // Private Methods

      [MethodImpl(MethodImplOptions.NoInlining)]
      private static bool IsGetter(MethodDefDeclaration d, PropertyDeclaration candidate)
      {
        // Compares the property's getter with the method itself; used through Bind to filter the
        // properties of a type.
        return candidate.Getter == d;
      }

      /// <summary>
      /// Setter counterpart of IsGetter, chosen when the accessor returns void.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      private static bool IsSetter(MethodDefDeclaration d, PropertyDeclaration candidate)
      {
        return candidate.Setter == d;
      }
    }
  }
}
