/*
 * Replaces the body of a target method with code that throws InvalidOperationException, passing
 * the aspect's Text as the message when it is non-empty. The transformation hands out one instance
 * per aspect instance, and that instance's Implement discards the existing body and writes a
 * single sequence: an optional string load, a constructor call and a throw. Both constructor
 * references are resolved against the module through MissingMemberCache. Its module field must be
 * assigned before the module's Cache.GetItem invokes the lookup delegates.
 */
namespace AspectTransformations {
    using System;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using LicenseProviding;
    using Lanlafen.Aspects;
    using PostSharp.Reflection;
    using PostSharp.Sdk.AspectInfrastructure;
    using PostSharp.Sdk.AspectWeaver;
    using PostSharp.Sdk.AspectWeaver.Transformations;
    using PostSharp.Sdk.Collections;
    using PostSharp.Sdk.CodeModel;

    [LicenseProvider(typeof(ProductLicenseProvider))]
    internal class NotSupportedBodyTransformation : MethodBodyTransformation {
        public NotSupportedBodyTransformation(AspectWeaver aspectWeaver)
            : base(aspectWeaver) {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string GetDisplayName(MethodSemantics semantics) {
            // The display name is read from the shared string table by index instead of being a
            // literal.
            return StringTable.Messages.gx1Jhg4vKT(284);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public AspectWeaverTransformationInstance CreateTransformationInstance(
                                                  AspectWeaverInstance aspectWeaverInstance) {
            // A fresh instance is returned on every call, tied to the given aspect weaver
            // instance.
            return new BodyTransformationInstance(this, aspectWeaverInstance);
        }

        [LicenseProvider(typeof(ProductLicenseProvider))]
        private class BodyTransformationInstance :
          MethodBodyTransformationInstance {
            /// <summary>
            /// GetOptions returns this same value for every declaration and semantics.
            /// </summary>
            private const MethodBodyTransformationOptions BodyOptions =
                (MethodBodyTransformationOptions)4;

            public BodyTransformationInstance(MethodBodyTransformation parent,
                                              AspectWeaverInstance aspectWeaverInstance)
                : base(parent, aspectWeaverInstance) {
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public override void Implement(MethodBodyTransformationContext context) {
                // The target must be a method definition with a body declaration, or these casts
                // throw InvalidCastException.
                MethodDefDeclaration method = (MethodDefDeclaration)context.TargetElement;
                MethodBodyDeclaration methodBody = (MethodBodyDeclaration)method.MethodBody;
                // The aspect must be a NotSupportedAttribute, and its Text decides which exception
                // constructor is emitted.
                string text = ((NotSupportedAttribute)AspectWeaverInstance.Aspect).Text;

                using (InstructionWriter instructionWriter = new InstructionWriter()) {
                    MissingMemberCache cache = new MissingMemberCache();
                    // Assigning a new root block drops every instruction of the original body, so
                    // only the throw written below remains.
                    methodBody.RootInstructionBlock = methodBody.CreateInstructionBlock();
                    InstructionSequence sequence = methodBody.CreateInstructionSequence();
                    methodBody.RootInstructionBlock.AddInstructionSequence(sequence, NodePosition.Before, null);
                    instructionWriter.AttachInstructionSequence(sequence);
                    // A hidden sequence point keeps debuggers from mapping the generated throw to
                    // any source line.
                    instructionWriter.EmitSymbolSequencePoint(SymbolSequencePoint.Hidden);

                    // Null and empty both count as no text; for example, Text = "" skips the Ldstr
                    // and later selects the parameterless constructor.
                    bool hasText = !string.IsNullOrEmpty(text);
                    if (hasText) {
                        instructionWriter.EmitInstructionString(OpCodeNumber.Ldstr, new LiteralString(text));
                    }

                    // This assignment must come first, because both lookup methods dereference
                    // module when GetItem calls them.
                    cache.module = (ModuleDeclaration)AspectWeaver.Module;
                    // Both constructors are resolved on every call, even though only one of them
                    // is emitted.
                    IMethod withMessageConstructor = cache.module.Cache.GetItem(
                        new Func<IMethod>(cache.GetExceptionWithMessageConstructor));
                    IMethod defaultConstructor = cache.module.Cache.GetItem(
                        new Func<IMethod>(cache.GetExceptionDefaultConstructor));

                    // The choice must match the stack: the string constructor consumes the value
                    // pushed by the Ldstr, so pairing it with no text would leave newobj one
                    // argument short.
                    instructionWriter.EmitInstructionMethod(OpCodeNumber.Newobj,
                        hasText ? withMessageConstructor : defaultConstructor);
                    instructionWriter.EmitInstruction(OpCodeNumber.Throw);
                    // The sequence is detached before the using block disposes the writer.
                    instructionWriter.DetachInstructionSequence();
                }
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public override MethodBodyTransformationOptions GetOptions(
                                                              MetadataDeclaration declaration, MethodSemantics semantics) {
                return BodyOptions;
            }

            [LicenseProvider(typeof(ProductLicenseProvider))]
            internal sealed class MissingMemberCache {
                /// <summary>
                /// Both constructor lookups pass these same binding options to FindMethod.
                /// </summary>
                private const BindingOptions ConstructorBindingOptions = (BindingOptions)32;

                public ModuleDeclaration module;

                [MethodImpl(MethodImplOptions.NoInlining)]
                public MissingMemberCache() {
                    // LicenseManager.Validate throws a LicenseException when no valid license is
                    // granted, so the lookups can't be built without one.
                    LicenseManager.Validate(typeof(MissingMemberCache));
                }

                [MethodImpl(MethodImplOptions.NoInlining)]
                public IMethod GetExceptionWithMessageConstructor() {
                    // Maps the reflection constructor InvalidOperationException(string) to a
                    // method reference in the woven module.
                    return (IMethod)module.FindMethod(
                           typeof(InvalidOperationException).GetConstructor(new Type[] {
                                                      typeof(string)}),
                           ConstructorBindingOptions);
                }

                [MethodImpl(MethodImplOptions.NoInlining)]
                public IMethod GetExceptionDefaultConstructor() {
                    // Maps the parameterless InvalidOperationException constructor, found via
                    // Type.EmptyTypes, into the woven module.
                    return (IMethod)module.FindMethod(
                           typeof(InvalidOperationException).GetConstructor(
                                                    Type.EmptyTypes),
                           ConstructorBindingOptions);
                }
            }
        }
    }
}
