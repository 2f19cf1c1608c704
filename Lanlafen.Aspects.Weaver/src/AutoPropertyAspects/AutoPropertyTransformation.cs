/*
 * Rewrites each auto-property accessor it is applied to so that the accessor calls a generic
 * handler method on its own type instead of reading or writing the backing field.
 * CreateTransformationInstance reads HandlerMethodSuffix from the ReplaceAutoProperty aspect and
 * builds one instance per aspect. Implement then works on one accessor at a time. It decides
 * whether the accessor is a getter, an explicit interface implementation or one that hides a base
 * property, and builds the key string passed to the handler. It finds the backing field, replaces
 * the body with a call to the handler instantiated with the field's type, and schedules the field
 * for removal.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using PostSharp.Reflection;
using PostSharp.Sdk.AspectInfrastructure;
using PostSharp.Sdk.AspectWeaver;
using PostSharp.Sdk.AspectWeaver.Transformations;
using PostSharp.Sdk.CodeModel;
using PostSharp.Sdk.CodeModel.Collections;
using PostSharp.Sdk.CodeModel.SerializationTypes;
using PostSharp.Sdk.CodeModel.TypeSignatures;
using PostSharp.Sdk.Collections;
using PostSharp.Sdk.Extensibility;
using PostSharp.Sdk.Extensibility.Tasks;
using Lanlafen.Aspects;

namespace AutoPropertyAspects
{
  [LicenseProvider(typeof (LicenseProviders.ServiceLicenseProvider))]
  internal partial class AutoPropertyTransformation : MethodBodyTransformation
  {
    /// <summary>
    /// The name is the same for every method semantic.
    /// </summary>
    public override string GetDisplayName(MethodSemantics semantic)
    {
      return "ReplaceAutoProperty";
    }


    /// <summary>
    /// The cast assumes the aspect is a ReplaceAutoProperty and throws InvalidCastException
    /// otherwise.
    /// </summary>
    public AspectWeaverTransformationInstance CreateTransformationInstance(AspectWeaverInstance aspectInstance)
    {
      var aspect = (ReplaceAutoProperty) aspectInstance.Aspect;

      var suffix = aspect.HandlerMethodSuffix;

      return new AutoPropertyTransformationInstance(this, aspectInstance, suffix);
    }

    [LicenseProvider(typeof (LicenseProviders.ServiceLicenseProvider))]
    private partial class AutoPropertyTransformationInstance : MethodBodyTransformationInstance
    {
      public override void Implement(MethodBodyTransformationContext context)
      {
        var methodDeclaration = (MethodDefDeclaration) context.TargetElement;
        var typeDeclaration = (TypeDefDeclaration) methodDeclaration.DeclaringType;

        // Accessor names such as "get_Name" have the underscore at index 3 and go on. A name with
        // no underscore, or with one only at index 0, leaves the method unchanged.
        if (methodDeclaration.Name.IndexOf('_') <= 0)
          return;

        var module = AspectWeaver.Module;

        // Any accessor with a non-void return type is treated as a getter; a void one is treated
        // as a setter.
        bool isGetter = methodDeclaration.ReturnParameter.ParameterType != module.Cache.GetIntrinsic(IntrinsicType.Void);

        // An explicit interface implementation is detected as private, implementing at least one
        // interface method, newslot and virtual.
        bool isExplicitImplementation = methodDeclaration.Visibility == Visibility.Private && 
            methodDeclaration.InterfaceImplementations.Count > 0 &&
            methodDeclaration.IsNew &&
            methodDeclaration.IsVirtual;

        // Single throws if no property, or more than one, owns this accessor.
        PropertyDeclaration property = typeDeclaration.Properties.Single(GetAccessorTest(methodDeclaration, isGetter));

        string attributeValue = property.Name;

        // A property counts as hiding the base when the base type declares a property of the same
        // name and this accessor is not virtual.
        bool hidesBaseProperty = false;
        if (!isExplicitImplementation) {
          var baseTypeDeclaration = (TypeDefDeclaration) typeDeclaration.BaseType.GetTypeDefinition();
          var baseProperty = (GenericPropertyReference) baseTypeDeclaration.FindProperty(attributeValue);
          if (baseProperty!=null && !methodDeclaration.IsVirtual)
            hidesBaseProperty = true;
        }

        // The simple name is kept here for the backing-field lookup, because attributeValue may be
        // rewritten below.
        string propertyName = attributeValue;

        if (isExplicitImplementation) {
          var interfaceMember = methodDeclaration.InterfaceImplementations.Single().ImplementedMethod.GetMethodDefinition();
          var implementedType = (TypeDefDeclaration) interfaceMember.DeclaringType;
          var implementedProperty = implementedType.Properties.Single(GetAccessorTest(interfaceMember, isGetter));
          // For explicit implementations the key is built from the interface's short name and the
          // interface property's name, so it differs from the simple name.
          attributeValue = string.Format(StringTable.ResourceStrings.f2ZLu9HUqh(368), implementedType.ShortName, implementedProperty.Name);
        }
        else if (hidesBaseProperty)
          attributeValue = string.Format(StringTable.ResourceStrings.f2ZLu9HUqh(386), typeDeclaration.ShortName, attributeValue);

        // The attribute is only added while processing the getter, so a property whose accessors
        // are both woven gets just one copy. The rewritten key is stored under the PropertyName
        // constructor argument.
        if ((isExplicitImplementation || hidesBaseProperty) && isGetter) {
          var overrideFieldNameAttributeType = module.FindType(typeof (OverrideFieldNameAttribute));
          var attribute = new CustomAttributeDeclaration((IMethod) module.FindMethod(overrideFieldNameAttributeType, ".ctor", 1));
          attribute.ConstructorArguments.Add(new MemberValuePair(MemberKind.Parameter, 0, "PropertyName", IntrinsicSerializationType.CreateValue(module, attributeValue)));
          property.CustomAttributes.Add(attribute);
        }

        // Two field-name patterns are tried in turn. If neither matches a field, the method
        // returns and the accessor body is left as it was.
        string fieldName = string.Format(StringTable.ResourceStrings.f2ZLu9HUqh(430), propertyName);
        FieldDefDeclaration field = typeDeclaration.Fields.GetByName(fieldName);
        if (field==null) {
          fieldName = string.Format(StringTable.ResourceStrings.f2ZLu9HUqh(474), propertyName);
          field = typeDeclaration.Fields.GetByName(fieldName);
          if (field==null)
            return;
        }

        var compilerGeneratedAttributeType = (ITypeSignature) module.FindType(typeof (CompilerGeneratedAttribute), BindingOptions.Default);
        var debuggerNonUserCodeAttributeType = (ITypeSignature) module.FindType(typeof (System.Diagnostics.DebuggerNonUserCodeAttribute), BindingOptions.Default);

        // Add CompilerGeneratedAttribute to postsharp method
        {
          var attribute = new CustomAttributeDeclaration((IMethod) module.FindMethod(compilerGeneratedAttributeType, ".ctor", 0));
          methodDeclaration.CustomAttributes.Add(attribute);
        }

        // Add DebuggerNonUserCodeAttribute
        {
          var attribute = new CustomAttributeDeclaration((IMethod) module.FindMethod(debuggerNonUserCodeAttributeType, ".ctor", 0));
          methodDeclaration.CustomAttributes.Add(attribute);
        }

        {
          var methodBody = methodDeclaration.MethodBody;
          // Eight slots cover the at most three values pushed below: this, the key and the setter
          // value.
          methodBody.MaxStack = 8;

          // The new code goes in a fresh block holding one sequence. The loop picks the last
          // descendant block whose comment matches, since it never breaks. If none matches, the
          // root block is used.
          var instructionBlock = methodBody.CreateInstructionBlock();
          var newRootBlock = methodBody.CreateInstructionSequence();
          instructionBlock.AddInstructionSequence(newRootBlock, NodePosition.After, null);

          InstructionBlock parentInstructionBlock = null;
          var children = methodBody.RootInstructionBlock.GetChildrenEnumerator(true);
          while (children.MoveNext()) {
            InstructionBlock child = children.Current;
            if (child.Comment==StringTable.ResourceStrings.f2ZLu9HUqh(514))
              parentInstructionBlock = child;
          }

          if (parentInstructionBlock==null)
            parentInstructionBlock = methodBody.RootInstructionBlock;
          parentInstructionBlock.AddChildBlock(instructionBlock, NodePosition.After, null);

          // Build the code
          var writer = new InstructionWriter();
          try {
            writer.AttachInstructionSequence(newRootBlock);

            // ldarg.0
            writer.EmitInstruction(OpCodeNumber.Ldarg_0);

            // ldstr
            writer.EmitInstructionString(OpCodeNumber.Ldstr, (LiteralString) attributeValue);

            if (!isGetter) {
              // ldarg.1
              writer.EmitInstruction(OpCodeNumber.Ldarg_1);
            }

            // The handler is looked up as an instance method with one generic parameter, the final
            // argument 1. A getter's signature is !!0 (string); a setter's is void (string, !!0).
            ITypeSignature returnType = isGetter
              ? (ITypeSignature) module.Cache.GetGenericParameter(0, GenericParameterKind.Method)
              : (ITypeSignature) module.Cache.GetIntrinsic(IntrinsicType.Void);

            ITypeSignature[] parameterTypes;
            if (isGetter)
              parameterTypes = new ITypeSignature[] {module.Cache.GetIntrinsic(IntrinsicType.String)};
            else
              parameterTypes = new ITypeSignature[] {
                module.Cache.GetIntrinsic(IntrinsicType.String),
                GenericParameterTypeSignature.GetInstance(module, 0, GenericParameterKind.Method)
              };

            var handlerSignature = new MethodSignature(module, CallingConvention.HasThis, returnType, parameterTypes, 1);
            // The name takes one of two prefixes, chosen by getter or setter, followed by
            // XAFtuXsW0.
            string handlerName = (isGetter ? StringTable.ResourceStrings.f2ZLu9HUqh(556) : StringTable.ResourceStrings.f2ZLu9HUqh(546)) + XAFtuXsW0;

            // A missing handler throws InvalidOperationException, which stops weaving of this
            // accessor.
            var genericMethod = (GenericMethodReference) typeDeclaration.FindMethod(handlerName, handlerSignature);
            if (genericMethod==null)
              throw new InvalidOperationException();

            // If the aspect infrastructure has redirected the handler, the call targets the
            // redirected declaration, with the same generic map.
            var tmethodDeclaration = (MethodDefDeclaration) AspectInfrastructureTask.GetRedirectedDeclaration(genericMethod.Method, true);
            if (tmethodDeclaration!=null)
              genericMethod = new GenericMethodReference(tmethodDeclaration, genericMethod.GenericMap);

            // The handler is instantiated with the backing field's type, so T matches the property
            // type. The instance is then translated into this module.
            var t = (MethodSpecDeclaration) ((MethodSpecDeclarationCollection) ((MethodDefDeclaration) genericMethod.Method).MethodSpecs)
              .GetGenericInstance(new ITypeSignature[] {field.FieldType}, true)
              .Translate(module);

            // call
            writer.EmitInstructionMethod(OpCodeNumber.Call, t);

            // ret
            writer.EmitInstruction(OpCodeNumber.Ret);

            // The sequence is detached before the writer is disposed in the finally block.
            writer.DetachInstructionSequence();
          }
          finally {
            if (writer != null) {
              writer.Dispose();
            }
          }
        }

        // Remove backing field
        try {
          // Removal runs after the new body no longer references the field. Any exception from
          // getting the task or marking the field is swallowed, so the rewritten accessor stands
          // even when the field is kept.
          Project project = Transformation.AspectWeaver.AspectWeaverTask.Project;
          RemoveTask.GetTask(project).MarkForRemoval(field);
        }
        catch {}
      }

      /// <summary>
      /// The original accessor body is replaced rather than wrapped, for every semantic.
      /// </summary>
      public override MethodBodyTransformationOptions GetOptions(MetadataDeclaration originalTargetElement, MethodSemantics semantic)
      {
        return MethodBodyTransformationOptions.ReplaceImplementation;
      }

      /// <summary>
      /// Returns a predicate matching the property whose getter or setter is this exact accessor.
      /// It serves both the declaring type's properties and the interface's properties.
      /// </summary>
      private static Func<PropertyDeclaration, bool> GetAccessorTest(MethodDefDeclaration accessor, bool isGetter)
      {
        if (isGetter)
          return property => property.Getter==accessor;
        return property => property.Setter==accessor;
      }
    }
  }
}
