/*
 * Replaces a target method's body with code that throws InvalidOperationException, using the
 * configured text as the message when it is non-empty. The outer transformation creates one
 * instance for each aspect weaver instance it is given. That instance's Implement rewrites the
 * body, and GetOptions reports how the body may be expanded. Two static helpers cast untyped
 * objects to read the aspect and its Text.
 */
using System;
using System.ComponentModel;
using PostSharp.Reflection;
using PostSharp.Sdk.AspectInfrastructure;
using PostSharp.Sdk.AspectWeaver;
using PostSharp.Sdk.AspectWeaver.Transformations;
using PostSharp.Sdk.CodeModel;
using PostSharp.Sdk.Collections;
using Lanlafen.Aspects;


namespace MethodBodyTransforms
{
  [LicenseProvider(typeof(WeaverLicenseProvider))]
  internal partial class NotSupportedBodyTransformation : MethodBodyTransformation
  {
    /// <inheritdoc/>
    public override string GetDisplayName(MethodSemantics semantic)
    {
      return "Check for [NotSupported] attribute";
    }

    public AspectWeaverTransformationInstance CreateTransformationInstance(AspectWeaverInstance aspectWeaverInstance)
    {
      return new NotSupportedTransformationInstance(this, aspectWeaverInstance);
    }

    [LicenseProvider(typeof(WeaverLicenseProvider))]
    private partial class NotSupportedTransformationInstance : MethodBodyTransformationInstance
    {
      /// <inheritdoc/>
      public override void Implement(MethodBodyTransformationContext context)
      {
        var target = (MethodDefDeclaration) context.TargetElement;
        var body = target.MethodBody;
        using (var writer = new InstructionWriter()) {
          // Assigning a fresh root block discards the existing instructions, so the woven method
          // runs only the throw sequence built below.
          body.RootInstructionBlock = body.CreateInstructionBlock();
          var aspectSequence = body.CreateInstructionSequence();
          body.RootInstructionBlock.AddInstructionSequence(aspectSequence, NodePosition.Before, null);
          writer.AttachInstructionSequence(aspectSequence);
          // A hidden sequence point stops the debugger from mapping the injected throw to a source
          // line.
          writer.EmitSymbolSequencePoint(SymbolSequencePoint.Hidden);
          // Null or empty text selects the parameterless constructor. Otherwise the string is
          // pushed first so newobj consumes it as the message argument.
          var needToCheck = !string.IsNullOrEmpty(text);
          if (needToCheck)
            writer.EmitInstructionString(OpCodeNumber.Ldstr, new LiteralString(text));
          var module = AspectWeaver.Module;
          // Both constructor references are resolved through the module cache by factory
          // callbacks.
          var textConstructor = module.Cache.GetItem<IMethod>(
            () => module.FindMethod(typeof(InvalidOperationException).GetConstructor(new[] {typeof(string)}), BindingOptions.WeakReference));
          var defaultConstructor = module.Cache.GetItem<IMethod>(
            () => module.FindMethod(typeof(InvalidOperationException).GetConstructor(Type.EmptyTypes), BindingOptions.WeakReference));
          writer.EmitInstructionMethod(OpCodeNumber.Newobj, needToCheck ? textConstructor : defaultConstructor);
          writer.EmitInstruction(OpCodeNumber.Throw);
          writer.DetachInstructionSequence();
        }
      }

      /// <inheritdoc/>
      public override MethodBodyTransformationOptions GetOptions(MetadataDeclaration originalTargetElement, MethodSemantics semantic)
      {
        return MethodBodyTransformationOptions.MaximallyExpandable;
      }

      /// <summary>
      /// The cast throws InvalidCastException if the argument is not an AspectWeaverInstance.
      /// </summary>
      internal static object GetAspect(object aspectWeaverInstance)
      {
        return ((AspectWeaverInstance) aspectWeaverInstance).Aspect;
      }

      /// <summary>
      /// The cast requires a NotSupportedAttribute; any other aspect type throws
      /// InvalidCastException.
      /// </summary>
      internal static object GetNotSupportedText(object aspect)
      {
        return ((NotSupportedAttribute) aspect).Text;
      }
    }
  }
}
