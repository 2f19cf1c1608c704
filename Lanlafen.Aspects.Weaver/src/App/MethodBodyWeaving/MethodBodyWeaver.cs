/*
 * Replaces the entire body of each targeted method with code that throws
 * InvalidOperationException. A weaver instance is created per aspect occurrence and keeps the
 * aspect so Implement can read its Text. When Text is non-empty it becomes the exception message;
 * otherwise the parameterless constructor is used.
 */
using System;
using PostSharp.Reflection;
using PostSharp.Sdk.AspectInfrastructure;
using PostSharp.Sdk.AspectWeaver;
using PostSharp.Sdk.AspectWeaver.Transformations;
using PostSharp.Sdk.CodeModel;
using PostSharp.Sdk.Collections;
using Lanlafen.Aspects;

namespace App.MethodBodyWeaving
{
 internal class MethodBodyWeaver : MethodBodyTransformation
 {
  public override string GetDisplayName(MethodSemantics semantics)
  {
   // The same name is returned whatever the method semantics are.
   return "ReflectionExceptionAdapter";
  }

  public AspectWeaverTransformationInstance CreateTransformationInstance(AspectWeaverInstance aspectWeaverInstance)
  {
   return new WeaverInstance(this, aspectWeaverInstance);
  }

  private class WeaverInstance : MethodBodyTransformationInstance
  {
   private readonly NotSupportedAttribute aspect;

   public WeaverInstance(MethodBodyWeaver parent, AspectWeaverInstance aspectWeaverInstance)
    : base(parent, aspectWeaverInstance)
   {
    // The cast throws InvalidCastException if the aspect is not a NotSupportedAttribute.
    aspect = (NotSupportedAttribute) aspectWeaverInstance.Aspect;
   }

   public override void Implement(MethodBodyTransformationContext context)
   {
    var methodDef = (MethodDefDeclaration)context.TargetElement;
    var instructionWriter = new InstructionWriter();
    try {
     var methodBody = methodDef.MethodBody;
     var instrBlock = methodBody.CreateInstructionBlock();
     // Installing a fresh root block discards the method's existing instructions, so afterwards
     // the method only throws.
     methodBody.RootInstructionBlock = instrBlock;
     var mainInstrSeq = methodBody.CreateInstructionSequence();
     var module = (ModuleDeclaration) AspectWeaver.Module;
     // Constructor references are looked up through the module cache, so repeated weaving reuses
     // one reference. Default binding adds a reference when the module does not already have
     // one.
     var args = module.Cache.GetItem(() => module.FindMethod(typeof (InvalidOperationException).GetConstructor(new[] { typeof (string) }), BindingOptions.Default));
     var empty = module.Cache.GetItem(() => module.FindMethod(typeof (InvalidOperationException).GetConstructor(new Type[] { }), BindingOptions.Default));

     // For example, Text "x" yields ldstr "x", newobj ctor(string), throw; null or empty Text
     // skips ldstr and uses the parameterless constructor.
     bool isArgsSet = !string.IsNullOrEmpty(aspect.Text);

     instrBlock.AddInstructionSequence(mainInstrSeq, NodePosition.After, null);

     instructionWriter.AttachInstructionSequence(mainInstrSeq);
     // A hidden sequence point keeps the emitted throw from mapping to any source line in the
     // debugger.
     instructionWriter.EmitSymbolSequencePoint(SymbolSequencePoint.Hidden);

     if (isArgsSet)
      instructionWriter.EmitInstructionString(OpCodeNumber.Ldstr, new LiteralString(aspect.Text));
     instructionWriter.EmitInstructionMethod(OpCodeNumber.Newobj, isArgsSet ? args : empty);
     instructionWriter.EmitInstruction(OpCodeNumber.Throw);

     instructionWriter.DetachInstructionSequence();
    }
    finally {
     instructionWriter.Dispose();
    }
   }

   public override MethodBodyTransformationOptions GetOptions(MetadataDeclaration targetElement, MethodSemantics semantics)
   {
    // No extra transformation options are requested for any target.
    return MethodBodyTransformationOptions.None;
   }
  }
 }
}
