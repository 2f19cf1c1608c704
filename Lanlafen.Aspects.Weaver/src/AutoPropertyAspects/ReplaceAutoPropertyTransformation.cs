/*
 * Rewrites the bodies of property accessors so that, instead of using a field, each one calls a
 * generic handler method on its own type, passing the property name. Implement first works out
 * from the accessor's signature and metadata whether it is a getter or a setter, and whether it is
 * an explicit interface implementation or hides a base property. In those two cases it builds a
 * qualified name and records it on the property through OverrideFieldNameAttribute. It then finds
 * the matching field, emits a call to the handler instantiated with that field's type, and marks
 * the field for removal.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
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
using PostSharp.Reflection;
using Resources;
using Lanlafen.Aspects;

namespace AutoPropertyAspects
{
  internal partial class ReplaceAutoPropertyTransformation : MethodBodyTransformation
  {
    /// <summary>
    /// Gives the same display name whatever the semantic.
    /// </summary>
    public override string GetDisplayName(MethodSemantics semantic)
    {
        return "AutoReplaceMethodBodyWithReflection Aspect"; 
    }

    /// <summary>
    /// Reads the handler suffix from the ReplaceAutoProperty aspect; the cast throws if the
    /// instance carries another aspect type.
    /// </summary>
    public AspectWeaverTransformationInstance CreateTransformationInstance(AspectWeaverInstance aspectWeaverInstance)
    {
      ReplaceAutoProperty aspect = (ReplaceAutoProperty) aspectWeaverInstance.Aspect;
      string handlerMethodSuffix = aspect.HandlerMethodSuffix;

      return new ReplaceAutoPropertyInstance(this, aspectWeaverInstance, handlerMethodSuffix);
    }

    private partial class ReplaceAutoPropertyInstance : MethodBodyTransformationInstance
    {

      public override void Implement(MethodBodyTransformationContext context)
      {
        MethodDefDeclaration targetMethod = (MethodDefDeclaration) context.TargetElement;
        TypeDefDeclaration type = targetMethod.DeclaringType;

        // Accessors follow the get_/set_ naming, so an index of 3 in "get_Name" goes on, while a
        // name with no underscore or a leading one is left untouched.
        if (targetMethod.Name.IndexOf('_') <= 0)
          return;

        ModuleDeclaration module = AspectWeaver.Module;

        // A non-void return type marks a getter; setters return void.
        bool isGetter = targetMethod.ReturnParameter.ParameterType != module.Cache.GetIntrinsic(IntrinsicType.Void);
        bool explicitInterface = targetMethod.InterfaceImplementations.Count > 0
          && targetMethod.IsNew
          && targetMethod.IsVirtual
          && targetMethod.Visibility == Visibility.Private;

        // Single throws unless exactly one property has this method as its getter or setter.
        PropertyDeclaration property = type.Properties.Single(CompareGetter(targetMethod, isGetter));
        string name = property.Name;
        bool hidesBaseProperty = false;

        if (!explicitInterface)
        {
          TypeDefDeclaration baseType = type.BaseType.GetTypeDefinition();
          GenericPropertyReference baseProperty = baseType.FindProperty(name);
          // A base property of the same name hides only when this accessor is not virtual.
          if (baseProperty != null && !targetMethod.IsVirtual)
            hidesBaseProperty = true;
        }

        // The unqualified name is kept here because the field lookup below uses it, while the name
        // passed to the handler may become qualified.
        string propertyName = name;

        if (explicitInterface)
        {
          MethodDefDeclaration interfaceMethod = targetMethod.InterfaceImplementations.Single().ImplementedMethod.GetMethodDefinition();
          TypeDefDeclaration intf = interfaceMethod.DeclaringType;
          PropertyDeclaration interfaceProperty = intf.Properties.Single(CompareGetter(interfaceMethod, isGetter));

          name = string.Format(ResourceStrings.ti3spmQgf4(368), intf.ShortName, interfaceProperty.Name);
        }
        else if (hidesBaseProperty)
        {
          name = string.Format(ResourceStrings.ti3spmQgf4(386), type.ShortName, name);
        }

        // Only the getter pass adds the attribute, and its single constructor argument is the
        // qualified name.
        if ((explicitInterface || hidesBaseProperty) && isGetter)
        {
          ITypeSignature overrideAttributeType = module.FindType(typeof(OverrideFieldNameAttribute));
          CustomAttributeDeclaration overrideAttribute = new CustomAttributeDeclaration(
            module.FindMethod(overrideAttributeType, ResourceStrings.ti3spmQgf4(404), 1));
          overrideAttribute.ConstructorArguments.Add(
            new MemberValuePair(
              MemberKind.Parameter,
              0,
              ResourceStrings.ti3spmQgf4(418),
              IntrinsicSerializationType.CreateValue(module, name)));
          property.CustomAttributes.Add(overrideAttribute);
        }

        // The first name pattern is tried before the second; if neither field exists, the accessor
        // is left unchanged.
        FieldDefDeclaration field = type.Fields.GetByName(string.Format(ResourceStrings.ti3spmQgf4(430), propertyName));
        if (field == null)
          field = type.Fields.GetByName(string.Format(ResourceStrings.ti3spmQgf4(474), propertyName));

        if (field == null)
          return;

        // Add compiler generated attribute
        CustomAttributeDeclaration customAttributeDeclaration = new CustomAttributeDeclaration(
          module.FindMethod(
            module.FindType(typeof(CompilerGeneratedAttribute), BindingOptions.Default),
            ResourceStrings.ti3spmQgf4(486),
            0));
        targetMethod.CustomAttributes.Add(customAttributeDeclaration);

        targetMethod.CustomAttributes.Add(
            new CustomAttributeDeclaration(
              module.FindMethod(
                module.FindType(typeof(DebuggerNonUserCodeAttribute), BindingOptions.Default),
                ResourceStrings.ti3spmQgf4(500),
                0)));

        // A setter pushes three values (this, name, value), so a stack depth of 8 is enough.
        MethodBodyDeclaration body = targetMethod.MethodBody;
        body.MaxStack = 8;
        InstructionBlock block = body.CreateInstructionBlock();
        InstructionSequence instructionSequence = body.CreateInstructionSequence();
        block.AddInstructionSequence(instructionSequence, NodePosition.After, null);

        InstructionBlock parentBlock = null;
        IEnumerator<InstructionBlock> children = body.RootInstructionBlock.GetChildrenEnumerator(true);
        while (children.MoveNext())
        {
          InstructionBlock child = children.Current;
          // If several blocks carry this comment, the last one the enumerator yields is used;
          // without one, the root block is used.
          if (child.Comment == ResourceStrings.ti3spmQgf4(514))
            parentBlock = child;
        }

        if (parentBlock == null)
          parentBlock = body.RootInstructionBlock;

        parentBlock.AddChildBlock(block, NodePosition.After, null);

        using (InstructionWriter writer = new InstructionWriter())
        {
          writer.AttachInstructionSequence(instructionSequence);
          // A getter emits ldarg.0, ldstr name, call, ret; a setter adds ldarg.1 so the assigned
          // value becomes the handler's second argument.
          writer.EmitInstruction(OpCodeNumber.Ldarg_0);
          writer.EmitInstructionString(OpCodeNumber.Ldstr, name);

          if (!isGetter)
            writer.EmitInstruction(OpCodeNumber.Ldarg_1);

          ITypeSignature returnType;
          if (isGetter)
            returnType = module.Cache.GetGenericParameter(0, GenericParameterKind.Method);
          else
            returnType = module.Cache.GetIntrinsic(IntrinsicType.Void);

          ITypeSignature[] parameterTypes;
          if (isGetter)
          {
            parameterTypes = new ITypeSignature[]
              {
                module.Cache.GetIntrinsic(IntrinsicType.String)
              };
          }
          else
          {
            parameterTypes = new ITypeSignature[]
              {
                module.Cache.GetIntrinsic(IntrinsicType.String),
                GenericParameterTypeSignature.GetInstance(module, 0, GenericParameterKind.Method)
              };
          }

          // An instance signature with one method generic parameter: T Handler<T>(string) for
          // getters, void Handler<T>(string, T) for setters.
          MethodSignature handlerSignature = new MethodSignature(
            module,
            CallingConvention.HasThis,
            returnType,
            parameterTypes,
            1);

          string prefix = isGetter ? ResourceStrings.ti3spmQgf4(556) : ResourceStrings.ti3spmQgf4(546);
          // The handler name joins a getter or setter prefix with W0YkofRpR, and it must exist on
          // the declaring type with the signature above.
          string handlerName = prefix + W0YkofRpR;

          GenericMethodReference handler = type.FindMethod(handlerName, handlerSignature);
          if (handler == null)
            throw new InvalidOperationException();

          // If the aspect infrastructure has redirected the handler, the redirected definition is
          // called, with the same generic map.
          MethodDefDeclaration redirectedMethod = (MethodDefDeclaration) AspectInfrastructureTask.GetRedirectedDeclaration(handler.Method, true);
          if (redirectedMethod != null)
            handler = new GenericMethodReference(redirectedMethod, handler.GenericMap);

          // T is bound to the field's type, so for an int field named after "Count" the getter
          // becomes a call to the handler with T set to int and the name string as its argument.
          IMethod handlerInstance = handler.Method.MethodSpecs
            .GetGenericInstance(new ITypeSignature[] { field.FieldType }, true)
            .Translate(module);

          writer.EmitInstructionMethod(OpCodeNumber.Call, handlerInstance);
          writer.EmitInstruction(OpCodeNumber.Ret);

          writer.DetachInstructionSequence();
        }

        try
        {
          Project project = Transformation.AspectWeaver.AspectWeaverTask.Project;
          // Any exception while marking the field for removal is caught and dropped, so the
          // rewritten body stays in place.
          RemoveTask.GetTask(project).MarkForRemoval(field);
        }
        catch
        {
        }
      }

      /// <summary>
      /// Returns the same options value for every target and semantic.
      /// </summary>
      public override MethodBodyTransformationOptions GetOptions(MetadataDeclaration originalTargetElement, MethodSemantics semantic)
      {
        return (MethodBodyTransformationOptions) 4;
      }

      /// <summary>
      /// Builds the predicate used with Single, matching a property by its Getter or Setter
      /// reference depending on the accessor kind.
      /// </summary>
      private static Func<PropertyDeclaration, bool> CompareGetter(MethodDefDeclaration accessor, bool isGetter)
      {
        if (isGetter)
          return property => property.Getter == accessor;
        return property => property.Setter == accessor;
      }
    }
  }
}
