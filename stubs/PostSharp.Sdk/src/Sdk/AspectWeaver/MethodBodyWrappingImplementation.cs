// Stand-in for PostSharp's MethodBodyWrappingImplementation: wraps the body of the target method so that
// code runs on entry, after the body returns normally (success), when it throws one of the given exception
// types, and on exit whatever happens. The original body goes into a protected block whose returns leave
// it for the success code; the wrapped method then returns. Bodies of methods returning a value are not
// wrapped here: only void methods and constructors, which is what the plug-in wraps.
using System;
using System.Linq;
using PostSharp.Sdk.AspectInfrastructure;
using PostSharp.Sdk.CodeModel;
using PostSharp.Sdk.Collections;

namespace PostSharp.Sdk.AspectWeaver
{
    public abstract class MethodBodyWrappingImplementation
    {
        protected MethodBodyWrappingImplementation(MethodBodyTransformationContext context)
        {
            Context = context;
        }

        public MethodBodyTransformationContext Context { get; private set; }

        // The redirection Implement leaves: calls to the target method now reach the wrapped body.
        public MethodBodyRedirection Redirection { get; private set; }

        protected void Implement(bool hasOnEntry, bool hasOnSuccess, bool hasOnExit, ITypeSignature[] exceptionTypes)
        {
            MethodDefDeclaration method = Context.TargetElement;
            if (method.ReturnType != method.Module.Cache.GetIntrinsic(IntrinsicType.Void))
                throw new NotSupportedException("Only bodies of methods returning void are wrapped.");
            MethodBodyDeclaration body = method.MethodBody;
            InstructionBlock original = body.RootInstructionBlock;
            InstructionBlock root = body.CreateInstructionBlock();
            body.RootInstructionBlock = root;

            using (InstructionWriter writer = new InstructionWriter())
            {
                if (hasOnEntry)
                    ImplementOnEntry(AddBlock(root), writer);

                InstructionBlock protectedBlock = AddBlock(root);
                protectedBlock.AddChildBlock(original, NodePosition.After, null);
                InstructionSequence leaveTarget = body.CreateInstructionSequence();
                protectedBlock.AddInstructionSequence(leaveTarget, NodePosition.After, null);
                if (hasOnSuccess)
                    ImplementOnSuccess(AddBlock(protectedBlock), writer);

                InstructionSequence end = body.CreateInstructionSequence();
                ReplaceReturns(original, leaveTarget);
                InstructionSequence leave = body.CreateInstructionSequence();
                protectedBlock.AddInstructionSequence(leave, NodePosition.After, null);
                writer.AttachInstructionSequence(leave);
                writer.EmitBranch(OpCodeNumber.Leave, end);
                writer.DetachInstructionSequence();

                foreach (ITypeSignature exceptionType in exceptionTypes ?? new ITypeSignature[0])
                {
                    InstructionBlock handler = body.CreateInstructionBlock();
                    protectedBlock.AddExceptionHandler(ExceptionHandlerKind.Catch, exceptionType, handler);
                    ImplementOnException(handler, exceptionType, writer);
                }
                if (hasOnExit)
                {
                    InstructionBlock exit = body.CreateInstructionBlock();
                    protectedBlock.AddExceptionHandler(ExceptionHandlerKind.Finally, null, exit);
                    ImplementOnExit(exit, writer);
                }

                root.AddInstructionSequence(end, NodePosition.After, null);
                writer.AttachInstructionSequence(end);
                writer.EmitInstruction(OpCodeNumber.Ret);
                writer.DetachInstructionSequence();
            }
            Redirection = new MethodBodyRedirection(method, method);
        }

        protected abstract void ImplementOnEntry(InstructionBlock block, InstructionWriter writer);

        protected abstract void ImplementOnSuccess(InstructionBlock block, InstructionWriter writer);

        protected abstract void ImplementOnException(InstructionBlock block, ITypeSignature exceptionType, InstructionWriter writer);

        protected abstract void ImplementOnExit(InstructionBlock block, InstructionWriter writer);

        private static InstructionBlock AddBlock(InstructionBlock parent)
        {
            InstructionBlock block = parent.MethodBody.CreateInstructionBlock();
            parent.AddChildBlock(block, NodePosition.After, null);
            return block;
        }

        // A return inside the protected block becomes a jump to the success code.
        private static void ReplaceReturns(InstructionBlock block, InstructionSequence target)
        {
            foreach (InstructionSequence sequence in block.GetSequencesDeep().ToList())
            {
                for (int i = 0; i < sequence.Instructions.Count; i++)
                {
                    Instruction instruction = sequence.Instructions[i];
                    if (instruction.OpCode == OpCodeNumber.Ret)
                        sequence.Replace(i, new Instruction(OpCodeNumber.Leave, target, instruction.SequencePoint));
                }
            }
        }
    }
}
