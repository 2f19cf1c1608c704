/*
 * Turns every method carrying the aspect into one that throws InvalidOperationException.
 * CreateTransformationInstance builds one instance per aspect weaver instance, and that instance
 * reads the aspect's Text. GetOptions asks for the body to be replaced. Implement then writes a
 * new body with a single sequence: a hidden sequence point, an optional message string, a newobj
 * of the matching constructor, and throw.
 */
using System;
using PostSharp.Sdk.CodeModel;
using Lanlafen.Aspects;
using PostSharp.Sdk.AspectWeaver.Transformations;
using PostSharp.Reflection;
using PostSharp.Sdk.AspectWeaver;
using PostSharp.Sdk.AspectInfrastructure;
using PostSharp.Sdk.Collections;

namespace ThrowInsertion
{
  /// <summary>
  /// The aspect weaver for <see cref="NotSupportedAttribute"/>.
  /// Replaces bodies of methods marked with this attribute with code throwing an exception.
  /// </summary>
  internal class ThrowInsertionTransformation : MethodBodyTransformation
  {
    #region Nested type: ThrowInsertionInstance

    private class ThrowInsertionInstance : MethodBodyTransformationInstance
    {
      private readonly string text;

      public ThrowInsertionInstance(ThrowInsertionTransformation parent,
        AspectWeaverInstance aspectWeaverInstance)
        : base(parent, aspectWeaverInstance)
      {
        // The text is read once here, so Implement needs no access to the aspect; a null or empty
        // value later selects the parameterless constructor.
        text = ((NotSupportedAttribute)aspectWeaverInstance.Aspect).Text;
      }

      public override void Implement(MethodBodyTransformationContext context)
      {
        MethodDefDeclaration method =
          (MethodDefDeclaration)context.TargetElement;
        MethodBodyDeclaration methodBody = (MethodBodyDeclaration)method.MethodBody;
        InstructionWriter writer = new InstructionWriter();
        try {
          // Assigning a fresh root block drops the old instructions, which is what the ReplaceBody
          // option returned by GetOptions declares.
          methodBody.RootInstructionBlock =
            methodBody.CreateInstructionBlock();
          InstructionSequence sequence =
            methodBody.CreateInstructionSequence();
          methodBody.RootInstructionBlock.AddInstructionSequence(sequence,
            NodePosition.Before, null);
          writer.AttachInstructionSequence(sequence);
          // The hidden sequence point stops the debugger from mapping these generated instructions
          // to source lines.
          writer.EmitSymbolSequencePoint(SymbolSequencePoint.Hidden);
          // With text "Not supported" the body is ldstr, newobj InvalidOperationException(string),
          // throw; with empty text it is newobj InvalidOperationException(), throw, so the stack
          // always matches the constructor chosen below.
          bool hasMessage = !string.IsNullOrEmpty(text);
          if (hasMessage)
            writer.EmitInstructionString(OpCodeNumber.Ldstr, new LiteralString(text));
          ModuleDeclaration module = AspectWeaver.Module;
          // Both constructors are resolved through module.Cache; DontThrowException tells
          // FindMethod not to throw when binding fails.
          IMethod messageConstructor = module.Cache.GetItem(() =>
            module.FindMethod(typeof(InvalidOperationException)
              .GetConstructor(new [] {typeof(string)}),
            BindingOptions.DontThrowException));
          IMethod defaultConstructor = module.Cache.GetItem(() =>
            module.FindMethod(
              typeof(InvalidOperationException).GetConstructor(Type.EmptyTypes),
              BindingOptions.DontThrowException));
          writer.EmitInstructionMethod(OpCodeNumber.Newobj,
            hasMessage ? messageConstructor : defaultConstructor);
          writer.EmitInstruction(OpCodeNumber.Throw);
          writer.DetachInstructionSequence();
        }
        finally {
          if (writer != null)
            ((IDisposable)writer).Dispose();
        }
      }

      public override MethodBodyTransformationOptions GetOptions(
        MetadataDeclaration target, MethodSemantics semantic)
      {
        return MethodBodyTransformationOptions.ReplaceBody;
      }
    }

    #endregion

    public override string GetDisplayName(MethodSemantics semantic)
    {
      return Strings.UsageOfMembersMarkedWithModernTestInfrastructureAttribute;
    }

    /// <summary>
    /// The instance receives this transformation as its parent.
    /// </summary>
    public AspectWeaverTransformationInstance CreateTransformationInstance(
      AspectWeaverInstance aspectWeaverInstance)
    {
      return new ThrowInsertionInstance(this, aspectWeaverInstance);
    }
  }
}
