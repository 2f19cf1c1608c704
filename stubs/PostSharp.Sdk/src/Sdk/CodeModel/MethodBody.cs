// Stand-in for the method bodies of PostSharp's code model: a body is a tree of instruction blocks (each
// holding child blocks and instruction sequences, in order, its local variables and the handlers of the
// exceptions it protects); an InstructionWriter appends instructions to a sequence.
using System;
using System.Collections.Generic;
using System.Linq;
using PostSharp.Reflection;
using PostSharp.Sdk.Collections;

namespace PostSharp.Sdk.CodeModel
{
    public sealed class MethodBodyDeclaration
    {
        private InstructionBlock rootInstructionBlock;

        public MethodDefDeclaration Method { get; internal set; }

        public int MaxStack { get; set; }

        public InstructionBlock RootInstructionBlock
        {
            get { return rootInstructionBlock; }
            set
            {
                if (value != null)
                {
                    if (value.MethodBody != this)
                        throw new InvalidOperationException("The block belongs to another method body.");
                    value.Detach();
                }
                rootInstructionBlock = value;
            }
        }

        public InstructionBlock CreateInstructionBlock()
        {
            return new InstructionBlock(this);
        }

        public InstructionSequence CreateInstructionSequence()
        {
            return new InstructionSequence(this);
        }
    }

    public enum ExceptionHandlerKind
    {
        Catch,
        Finally
    }

    // A handler of the exceptions raised in the block that owns it.
    public sealed class ExceptionHandler
    {
        internal ExceptionHandler(ExceptionHandlerKind kind, ITypeSignature catchType, InstructionBlock handlerBlock)
        {
            Kind = kind;
            CatchType = catchType;
            HandlerBlock = handlerBlock;
        }

        public ExceptionHandlerKind Kind { get; private set; }

        public ITypeSignature CatchType { get; private set; }

        public InstructionBlock HandlerBlock { get; private set; }
    }

    public sealed class InstructionBlock
    {
        private readonly List<object> nodes = new List<object>();
        private readonly List<LocalVariableSymbol> localVariables = new List<LocalVariableSymbol>();
        private readonly List<ExceptionHandler> exceptionHandlers = new List<ExceptionHandler>();

        internal InstructionBlock(MethodBodyDeclaration methodBody)
        {
            MethodBody = methodBody;
        }

        public MethodBodyDeclaration MethodBody { get; private set; }

        public InstructionBlock ParentBlock { get; private set; }

        public string Comment { get; set; }

        public IList<LocalVariableSymbol> LocalVariables
        {
            get { return localVariables.AsReadOnly(); }
        }

        public IList<ExceptionHandler> ExceptionHandlers
        {
            get { return exceptionHandlers.AsReadOnly(); }
        }

        // Child blocks and instruction sequences in order.
        public IList<object> Nodes
        {
            get { return nodes.AsReadOnly(); }
        }

        public void AddInstructionSequence(InstructionSequence sequence, NodePosition position, InstructionSequence reference)
        {
            if (sequence.ParentBlock != null)
                throw new InvalidOperationException("The sequence already belongs to a block.");
            Insert(sequence, position, reference);
            sequence.ParentBlock = this;
        }

        public void AddChildBlock(InstructionBlock block, NodePosition position, InstructionBlock reference)
        {
            if (block.MethodBody != MethodBody)
                throw new InvalidOperationException("The block belongs to another method body.");
            block.Detach();
            Insert(block, position, reference);
            block.ParentBlock = this;
        }

        // The child blocks, and with deep their children too, depth first.
        public IEnumerator<InstructionBlock> GetChildrenEnumerator(bool deep)
        {
            foreach (InstructionBlock child in nodes.OfType<InstructionBlock>().ToList())
            {
                yield return child;
                if (deep)
                {
                    IEnumerator<InstructionBlock> grandChildren = child.GetChildrenEnumerator(true);
                    while (grandChildren.MoveNext())
                        yield return grandChildren.Current;
                }
            }
        }

        public LocalVariableSymbol DefineLocalVariable(ITypeSignature type, string name)
        {
            LocalVariableSymbol local = new LocalVariableSymbol(this, type, name);
            localVariables.Add(local);
            return local;
        }

        internal void AddExceptionHandler(ExceptionHandlerKind kind, ITypeSignature catchType, InstructionBlock handlerBlock)
        {
            exceptionHandlers.Add(new ExceptionHandler(kind, catchType, handlerBlock));
        }

        // Every instruction sequence of this block and its children, in order.
        internal IEnumerable<InstructionSequence> GetSequencesDeep()
        {
            foreach (object node in nodes)
            {
                InstructionSequence sequence = node as InstructionSequence;
                if (sequence != null)
                    yield return sequence;
                else
                {
                    foreach (InstructionSequence inner in ((InstructionBlock)node).GetSequencesDeep())
                        yield return inner;
                }
            }
        }

        internal void Detach()
        {
            if (ParentBlock != null)
            {
                ParentBlock.nodes.Remove(this);
                ParentBlock = null;
            }
            else if (MethodBody.RootInstructionBlock == this)
            {
                MethodBody.RootInstructionBlock = null;
            }
        }

        private void Insert(object node, NodePosition position, object reference)
        {
            if (reference == null)
            {
                if (position == NodePosition.Before)
                    nodes.Insert(0, node);
                else
                    nodes.Add(node);
                return;
            }
            int index = nodes.IndexOf(reference);
            if (index < 0)
                throw new InvalidOperationException("The reference node is not in this block.");
            nodes.Insert(position == NodePosition.Before ? index : index + 1, node);
        }
    }

    public sealed class InstructionSequence
    {
        private readonly List<Instruction> instructions = new List<Instruction>();

        internal InstructionSequence(MethodBodyDeclaration methodBody)
        {
            MethodBody = methodBody;
        }

        public MethodBodyDeclaration MethodBody { get; private set; }

        public InstructionBlock ParentBlock { get; internal set; }

        public IList<Instruction> Instructions
        {
            get { return instructions.AsReadOnly(); }
        }

        internal void Add(Instruction instruction)
        {
            instructions.Add(instruction);
        }

        internal void Replace(int index, Instruction instruction)
        {
            instructions[index] = instruction;
        }
    }

    public sealed class Instruction
    {
        internal Instruction(OpCodeNumber opCode, object operand, SymbolSequencePoint sequencePoint)
        {
            OpCode = opCode;
            Operand = operand;
            SequencePoint = sequencePoint;
        }

        public OpCodeNumber OpCode { get; private set; }

        // A string, method, type, parameter, local variable or branch target, by opcode.
        public object Operand { get; private set; }

        public SymbolSequencePoint SequencePoint { get; private set; }
    }

    public sealed class LocalVariableSymbol
    {
        internal LocalVariableSymbol(InstructionBlock block, ITypeSignature type, string name)
        {
            Block = block;
            LocalVariableType = type;
            Name = name;
        }

        public InstructionBlock Block { get; private set; }

        public ITypeSignature LocalVariableType { get; private set; }

        public string Name { get; private set; }
    }

    public struct LiteralString
    {
        private readonly string value;

        public LiteralString(string value)
        {
            this.value = value;
        }

        public static implicit operator LiteralString(string value)
        {
            return new LiteralString(value);
        }

        public override string ToString()
        {
            return value;
        }
    }

    public sealed class InstructionWriter : IDisposable
    {
        private InstructionSequence sequence;
        private SymbolSequencePoint sequencePoint;

        public void AttachInstructionSequence(InstructionSequence target)
        {
            if (sequence != null)
                throw new InvalidOperationException("The writer is already attached to a sequence.");
            sequence = target;
            sequencePoint = null;
        }

        public void DetachInstructionSequence()
        {
            if (sequence == null)
                throw new InvalidOperationException("The writer is not attached to a sequence.");
            sequence = null;
        }

        public void EmitSymbolSequencePoint(SymbolSequencePoint point)
        {
            sequencePoint = point;
        }

        public void EmitInstruction(OpCodeNumber opCode)
        {
            Emit(opCode, null);
        }

        public void EmitInstructionString(OpCodeNumber opCode, LiteralString value)
        {
            Emit(opCode, value.ToString());
        }

        public void EmitInstructionMethod(OpCodeNumber opCode, IMethod method)
        {
            Emit(opCode, method);
        }

        public void EmitInstructionType(OpCodeNumber opCode, ITypeSignature type)
        {
            Emit(opCode, type);
        }

        public void EmitInstructionParameter(OpCodeNumber opCode, ParameterDeclaration parameter)
        {
            Emit(opCode, parameter);
        }

        public void EmitInstructionLocalVariable(OpCodeNumber opCode, LocalVariableSymbol local)
        {
            Emit(opCode, local);
        }

        internal void EmitBranch(OpCodeNumber opCode, InstructionSequence target)
        {
            Emit(opCode, target);
        }

        public void Dispose()
        {
            sequence = null;
        }

        private void Emit(OpCodeNumber opCode, object operand)
        {
            if (sequence == null)
                throw new InvalidOperationException("The writer is not attached to a sequence.");
            sequence.Add(new Instruction(opCode, operand, sequencePoint));
        }
    }
}
