/*
 * Replaces a target method's whole body with IL that throws InvalidOperationException, so calling
 * the woven method always fails. The transformation creates one instance per aspect instance, and
 * that instance's Implement builds a new root block holding a single sequence. Whether the text
 * value is empty decides which exception constructor is used.
 */
using System;
using PostSharp.Sdk.AspectInfrastructure;
using PostSharp.Sdk.AspectWeaver.Transformations;
using PostSharp.Sdk.CodeModel;
using PostSharp.Sdk.Collections;
using PostSharp.Reflection;
using PostSharp.Sdk.AspectWeaver;
using Lanlafen.Aspects;

namespace NotSupportedWeaving
{
  internal partial class NotSupportedBodyTransformation : PostSharp.Sdk.AspectWeaver.Transformations.MethodBodyTransformation
  {
    public override string GetDisplayName(MethodSemantics semantics)
    {
      return "Not supported"; 
    }
    
    public AspectWeaverTransformationInstance CreateTransformationInstance(AspectWeaverInstance aspectInstance)
    {
      return new NotSupportedBodyInstance(this, aspectInstance);
    }

    private partial class NotSupportedBodyInstance : PostSharp.Sdk.AspectWeaver.Transformations.MethodBodyTransformationInstance
    {
      public override void Implement(MethodBodyTransformationContext context)
      {
        MethodDefDeclaration method = (MethodDefDeclaration) context.TargetElement;
        MethodBodyDeclaration methodBody = (MethodBodyDeclaration) method.MethodBody;

        // Assigning a new root block drops the previous instructions, so none of the original body
        // runs.
        methodBody.RootInstructionBlock = methodBody.CreateInstructionBlock();
        InstructionBlock block = methodBody.RootInstructionBlock;

        using (InstructionWriter writer = new InstructionWriter())
        {          
          InstructionSequence sequence = methodBody.CreateInstructionSequence();
          block.AddInstructionSequence(sequence, NodePosition.After, null);
          writer.AttachInstructionSequence(sequence);
          // A hidden sequence point keeps the debugger from mapping the generated throw to source
          // lines.
          writer.EmitSymbolSequencePoint(SymbolSequencePoint.Hidden);

          bool hasText = !string.IsNullOrEmpty(text);
          // The ldstr push must match the constructor chosen below, or the stack is unbalanced at
          // newobj.
          if (hasText) {
            writer.EmitInstructionString(OpCodeNumber.Ldstr, new LiteralString(text));
          }
          ModuleDeclaration module = AspectWeaver.Module;
          IMethod messageConstructor = module.Cache.GetItem(() => module.FindMethod(typeof (InvalidOperationException).GetConstructor(new Type[] {typeof(string)}), BindingOptions.WeakReference));
          IMethod defaultConstructor = module.Cache.GetItem(() => module.FindMethod(typeof(InvalidOperationException).GetConstructor(System.Type.EmptyTypes), BindingOptions.WeakReference));
          // For example, text "Use X" emits ldstr "Use X", newobj ctor(string), throw; empty or
          // null text emits newobj ctor(), throw.
          writer.EmitInstructionMethod(OpCodeNumber.Newobj, hasText ? messageConstructor : defaultConstructor);
          writer.EmitInstruction(OpCodeNumber.Throw);
          writer.DetachInstructionSequence();
        }
      }

      public override MethodBodyTransformationOptions GetOptions(
        MetadataDeclaration aspectElement, MethodSemantics aspectSemantics)
      {
        // The generated body is small and has no branches, so inlining is recommended.
        return MethodBodyTransformationOptions.RecommendInline;
      }
    }
  }
}
