/*
 * Replaces the body of each method carrying a NotSupportedAttribute aspect with code that throws
 * InvalidOperationException. NotSupportedTransformation creates a NotSupportedInstance for each
 * aspect instance. Its Implement discards the existing instructions, builds one new instruction
 * sequence and emits the throw. A non-empty attribute Text becomes the exception message;
 * otherwise the parameterless constructor is used.
 */
using System;
using System.Reflection;
using PostSharp.Extensibility;
using PostSharp.Sdk.AspectInfrastructure;
using PostSharp.Sdk.AspectWeaver;
using PostSharp.Sdk.AspectWeaver.Transformations;
using PostSharp.Sdk.CodeModel;
using PostSharp.Sdk.CodeModel.Helpers;
using PostSharp.Sdk.Collections;
using PostSharp.Sdk.Extensibility;
using Lanlafen.Aspects;

namespace App.Weaving
{
  internal class NotSupportedTransformation : MethodBodyTransformation
  {
    public override string GetDisplayName(MethodSemantics action)
    {
      return "@NotSupported";
    }

    public AspectWeaverTransformationInstance CreateInstance(AspectWeaverInstance instance)
    {
      return new NotSupportedInstance(this, instance);
    }

    private class NotSupportedInstance : MethodBodyTransformationInstance
    {
      ///<inheritdoc/>
      public override void Implement(MethodBodyTransformationContext context)
      {
        MethodDefDeclaration method = (MethodDefDeclaration)context.TargetElement;
        MethodBodyDeclaration body = method.MethodBody;
        InstructionWriter writer = new InstructionWriter();
        try {
          // Assigning a fresh root block drops the original instructions, so the body holds only
          // what is emitted below.
          body.RootInstructionBlock = body.CreateInstructionBlock();
          InstructionSequence sequence = body.CreateInstructionSequence();
          body.RootInstructionBlock.AddInstructionSequence(sequence, NodePosition.After, null);
          writer.AttachInstructionSequence(sequence);
          // A hidden sequence point keeps the debugger from mapping the generated throw to any
          // source line.
          writer.EmitSymbolSequencePoint(PostSharp.Reflection.SymbolSequencePoint.Hidden);
          string text = (string)((NotSupportedAttribute)this.AspectWeaverInstance.Aspect).Text;
          LiteralString message = string.IsNullOrEmpty(text) ? null : new LiteralString(text);
          if (message != null)
            writer.EmitInstructionString(OpCodeNumber.Ldstr, message);
          ModuleDeclaration module = (ModuleDeclaration)this.AspectWeaver.Module;
          // Both constructor references come through module.Cache, with the lambda supplying the
          // lookup in the module being woven.
          IMethod ctorMono = module.Cache.GetItem<IMethod>(() => module.FindMethod(typeof(InvalidOperationException).GetConstructor(new Type[1] { typeof(string) }), BindingOptions.RequireGenericDefinition));
          IMethod ctorMs = module.Cache.GetItem<IMethod>(() => module.FindMethod(typeof(InvalidOperationException).GetConstructor(Type.EmptyTypes), BindingOptions.RequireGenericDefinition));
          // This choice must match the Ldstr above: the string constructor consumes the pushed
          // message, while with no message the stack is empty.
          writer.EmitInstructionMethod(OpCodeNumber.Newobj, message != null ? ctorMono : ctorMs);
          writer.EmitInstruction(OpCodeNumber.Throw);
          // The sequence is detached before the finally block disposes the writer.
          writer.DetachInstructionSequence();
        }
        finally {
          if (writer != null)
            writer.Dispose();
        }
      }

      ///<inheritdoc/>
      public override MethodBodyTransformationOptions GetOptions(
        MetadataDeclaration targetElement, MethodSemantics action)
      {
        return (MethodBodyTransformationOptions)4;
      }

      public NotSupportedInstance(NotSupportedTransformation parent, AspectWeaverInstance instance)
        : base(parent, instance)
      {
      }
    }
  }
}
