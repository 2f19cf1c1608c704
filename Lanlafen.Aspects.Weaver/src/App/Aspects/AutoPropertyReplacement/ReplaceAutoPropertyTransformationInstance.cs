/*
 * Rewrites a property accessor so that it forwards to an interceptor method on the declaring type
 * instead of using the backing field. Implement finds the accessor's property and works out the
 * name to pass to the interceptor. That name is qualified for explicit interface implementations
 * and for properties that hide a base property, and getters record it on the property with
 * OverrideFieldNameAttribute. If a backing field is found, it tags the accessor and appends an
 * instruction block that calls InterceptGetter or InterceptSetter plus the suffix, specialized to
 * the field's type. It then marks the backing field for removal.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using PostSharp.Reflection;
using PostSharp.Sdk.AspectInfrastructure;
using PostSharp.Sdk.AspectWeaver;
using PostSharp.Sdk.AspectWeaver.Transformations;
using PostSharp.Sdk.CodeModel;
using PostSharp.Sdk.CodeModel.SerializationTypes;
using PostSharp.Sdk.CodeModel.TypeSignatures;
using PostSharp.Sdk.Collections;
using PostSharp.Sdk.Extensibility.Tasks;
using Lanlafen.Aspects;

namespace App.Aspects.AutoPropertyReplacement
{
  internal partial class ReplaceAutoPropertyTransformation
  {
    private partial class ReplaceAutoPropertyInstance : MethodBodyTransformationInstance
    {
      private const string ExplicitImplementationFieldNameFormat = "{0}.{1}";
      private const string HiddenPropertyFieldNameFormat = "{0}.{1}";
      /// <summary>
      /// Follows the C# compiler's naming of auto-property backing fields, so property Name gives
      /// &lt;Name&gt;k__BackingField.
      /// </summary>
      private const string BackingFieldNameFormat = "<{0}>k__BackingField";
      /// <summary>
      /// Fallback field naming, so property Name gives _Name.
      /// </summary>
      private const string AlternativeBackingFieldNameFormat = "_{0}";
      /// <summary>
      /// Marks the block holding the accessor's original body; the new block is attached after it
      /// when one exists.
      /// </summary>
      private const string TargetBlockComment = "OriginalBody";

      /// <inheritdoc/>
      public override void Implement(MethodBodyTransformationContext context)
      {
        var accessor = (MethodDefDeclaration)context.TargetElement;

        var typeDef = accessor.DeclaringType;
        // Accessor names look like get_X or set_X; with no underscore, or one at index 0, the
        // method is left unchanged.
        var offset = accessor.Name.IndexOf('_');
        if (offset<=0)
          return;

        var module = AspectWeaver.Module;
        // Setters return void, so any other return type marks a getter.
        var isGetter = accessor.ReturnParameter.ParameterType!=module.Cache.GetIntrinsic(IntrinsicType.Void);

        // Explicit interface implementations are private, virtual, new-slot methods that implement
        // an interface method.
        var isExplicitImplementation = accessor.InterfaceImplementations.Count>0
          && accessor.IsNew
          && accessor.IsVirtual
          && accessor.Visibility==Visibility.Private;

        // Single throws unless exactly one property on the type uses this accessor.
        var property = typeDef
          .Properties
          .Single(GetPropertyFilter(accessor, isGetter));
        var fieldName = property.Name;

        var hidesBaseProperty = false;
        if (!isExplicitImplementation) {
          var baseTypeDef = typeDef.BaseType.GetTypeDefinition();
          var baseProperty = baseTypeDef.FindProperty(fieldName);
          // A non-virtual accessor whose property name also exists on the base type hides the base
          // property.
          if (baseProperty!=null && !accessor.IsVirtual)
            hidesBaseProperty = true;
        }

        // propertyName keeps the plain name for the backing field lookup, while fieldName may
        // become qualified; for example, interface IFoo property Bar gives "IFoo.Bar", and Derived
        // hiding Name gives "Derived.Name".
        var propertyName = fieldName;
        if (isExplicitImplementation) {
          var interfaceAccessor = accessor.InterfaceImplementations.Single().ImplementedMethod.GetMethodDefinition();
          var interfaceType = interfaceAccessor.DeclaringType;
          var interfaceProperty = interfaceType
            .Properties
            .Single(GetPropertyFilter(interfaceAccessor, isGetter));
          fieldName = string.Format(ExplicitImplementationFieldNameFormat, interfaceType.ShortName, interfaceProperty.Name);
        }
        else if (hidesBaseProperty)
          fieldName = string.Format(HiddenPropertyFieldNameFormat, typeDef.ShortName, fieldName);

        // Only the getter adds the attribute, so a property with both accessors is tagged once.
        if ((isExplicitImplementation || hidesBaseProperty) && isGetter) {
          var overrideFieldNameAttributeType = module.FindType(typeof (OverrideFieldNameAttribute));
          var overrideFieldNameAttribute = new CustomAttributeDeclaration(
            (IMethod) module.FindMethod(overrideFieldNameAttributeType, ".ctor", 1));
          overrideFieldNameAttribute
            .ConstructorArguments
            .Add(new MemberValuePair(
              MemberKind.Parameter,
              0,
              "Name",
              IntrinsicSerializationType.CreateValue(module, fieldName)));
          property.CustomAttributes.Add(overrideFieldNameAttribute);
        }

        var backingField = typeDef.Fields.GetByName(string.Format(BackingFieldNameFormat, propertyName));
        if (backingField==null)
          backingField = typeDef.Fields.GetByName(string.Format(AlternativeBackingFieldNameFormat, propertyName));
        // A property with neither backing field naming keeps its original body.
        if (backingField==null)
          return;

        var compilerGeneratedAttributeType = module.FindType(typeof (CompilerGeneratedAttribute), BindingOptions.Default);
        var compilerGeneratedAttribute = new CustomAttributeDeclaration(
          (IMethod) module.FindMethod(compilerGeneratedAttributeType, ".ctor", 0));
        accessor.CustomAttributes.Add(compilerGeneratedAttribute);

        var debuggerNonUserCodeAttributeType = module.FindType(typeof (DebuggerNonUserCodeAttribute), BindingOptions.Default);
        var debuggerNonUserCodeAttribute = new CustomAttributeDeclaration(
          (IMethod) module.FindMethod(debuggerNonUserCodeAttributeType, ".ctor", 0));
        accessor.CustomAttributes.Add(debuggerNonUserCodeAttribute);

        var methodBody = accessor.MethodBody;
        // The new code pushes at most three values (this, name, value), well within this stack
        // size.
        methodBody.MaxStack = 8;

        var block = methodBody.CreateInstructionBlock();
        var sequence = methodBody.CreateInstructionSequence();
        block.AddInstructionSequence(sequence, NodePosition.After, null);

        InstructionBlock parentBlock = null;
        // Keeps the last child carrying the marker comment; otherwise the root block is used.
        var children = methodBody.RootInstructionBlock.GetChildrenEnumerator(true);
        while (children.MoveNext()) {
          var child = children.Current;
          if (child.Comment==TargetBlockComment)
            parentBlock = child;
        }
        if (parentBlock==null)
          parentBlock = methodBody.RootInstructionBlock;
        parentBlock.AddChildBlock(block, NodePosition.After, null);

        using (var writer = new InstructionWriter()) {
          writer.AttachInstructionSequence(sequence);

          // Arguments are pushed in the interceptor's order: this, the name, then the setter's
          // value argument.
          writer.EmitInstruction(OpCodeNumber.Ldarg_0);
          writer.EmitInstructionString(OpCodeNumber.Ldstr, (LiteralString) fieldName);
          if (!isGetter)
            writer.EmitInstruction(OpCodeNumber.Ldarg_1);

          // public T InterceptGetter<T>(string name)
          // public void InterceptSetter<T>(string name, T value)
          var returnType = isGetter
            ? (ITypeSignature) module.Cache.GetGenericParameter(0, GenericParameterKind.Method)
            : module.Cache.GetIntrinsic(IntrinsicType.Void);
          var parameterTypes = isGetter
            ? new ITypeSignature[] {module.Cache.GetIntrinsic(IntrinsicType.String)}
            : new ITypeSignature[] {module.Cache.GetIntrinsic(IntrinsicType.String), GenericParameterTypeSignature.GetInstance(module, 0, GenericParameterKind.Method)};
          // The trailing 1 declares one generic method parameter, the T in the signatures above.
          var signature = new MethodSignature(module, CallingConvention.HasThis, returnType, parameterTypes, 1);
          var interceptorName = (isGetter ? "InterceptGetter" : "InterceptSetter") + HandlerMethodSuffix;

          var interceptor = (GenericMethodReference) typeDef.FindMethod(interceptorName, signature);
          // Weaving cannot proceed without a matching interceptor on the declaring type.
          if (interceptor==null)
            throw new InvalidOperationException();

          // If the interceptor has been redirected, the replacement declaration is used with the
          // same generic map.
          var redirectedInterceptor = (MethodDefDeclaration) AspectInfrastructureTask.GetRedirectedDeclaration(
            (IMetadataDeclaration) interceptor.Method, true);
          if (redirectedInterceptor!=null)
            interceptor = new GenericMethodReference(redirectedInterceptor, interceptor.GenericMap);

          // T is bound to the backing field's type, so an int field yields InterceptGetter<int>
          // plus the suffix.
          var specializedInterceptor = ((MethodDefDeclaration) interceptor.Method)
            .MethodSpecs
            .GetGenericInstance(new ITypeSignature[] {backingField.FieldType}, true)
            .Translate(module);
          writer.EmitInstructionMethod(OpCodeNumber.Call, specializedInterceptor);
          // For a getter, ret returns the interceptor's result; for a setter, nothing is left on
          // the stack.
          writer.EmitInstruction(OpCodeNumber.Ret);
          writer.DetachInstructionSequence();
        }

        try {
          var project = ((AspectWeaverTransformation) Transformation).AspectWeaver.AspectWeaverTask.Project;
          // The rewritten accessor no longer reads or writes the backing field, so it is queued
          // for removal; the catch ignores any exception raised here.
          RemoveTask.GetTask(project).MarkForRemoval(backingField);
        }
        catch {
          // RemoveTask can throw exception, but this should not break anything
        }
      }

      /// <inheritdoc/>
      public override MethodBodyTransformationOptions GetOptions(MetadataDeclaration metadataDeclaration, MethodSemantics semantics)
      {
        // The transformation asks for the whole method body.
        return MethodBodyTransformationOptions.AllBody;
      }

      /// <summary>
      /// Matches properties whose getter or setter is this exact accessor declaration.
      /// </summary>
      private static Func<PropertyDeclaration, bool> GetPropertyFilter(MethodDefDeclaration accessor, bool isGetter)
      {
        return isGetter
          ? (Func<PropertyDeclaration, bool>)(property => property.Getter==accessor)
          : (property => property.Setter==accessor);
      }
    }
  }
}
