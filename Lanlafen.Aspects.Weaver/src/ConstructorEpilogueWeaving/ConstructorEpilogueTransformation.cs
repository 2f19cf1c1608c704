/*
 * Wraps the body of the aspect's target method so that, once it completes normally, a named
 * handler method is called on `this` with a value built from the declaring type's token. When an
 * error-handler name is also set, any `Exception` is caught, passed with that same value to the
 * error handler, and rethrown. `CreateInstance` reads the handler type and method names from the
 * aspect. The nested wrapping implementation first resolves the handler methods into fields, then
 * runs the base `Implement`, whose success and exception hooks emit the IL calls. The entry and
 * exit hooks emit nothing.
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

namespace ConstructorEpilogueWeaving
{
    [LicenseProvider(typeof(LicenseProviding.ProductLicenseProvider))]
    internal partial class ConstructorEpilogueTransformation :
        MethodBodyTransformation
    {
        public override string GetDisplayName(MethodSemantics semantic)
        {
        	return StringTable.Messages.gx1Jhg4vKT(0);
        }

        public AspectWeaverTransformationInstance CreateInstance(AspectWeaverInstance aspectWeaverInstance)
        {
            ImplementConstructorEpilogue aspect = (ImplementConstructorEpilogue) aspectWeaverInstance.Aspect;
            ModuleDeclaration module = (ModuleDeclaration) this.AspectWeaver.Module;
            // The aspect's handler type is mapped into this module's type cache, so that
            // `ResolveHandlerMethods` can later find its definition and look up methods by name.
            ITypeSignature handlerType = (ITypeSignature) module.Cache.GetType(aspect.HandlerType);
            string handlerMethodName = (string) aspect.HandlerMethodName;
            string errorHandlerMethodName = (string) aspect.ErrorHandlerMethodName;
            return new EpilogueTransformationInstance(this, aspectWeaverInstance, handlerType, handlerMethodName, errorHandlerMethodName);
        }

        [LicenseProvider(typeof(LicenseProviding.ProductLicenseProvider))]
        private partial class EpilogueTransformationInstance :
            MethodBodyTransformationInstance
        {
            public override void Implement(MethodBodyTransformationContext context)
            {
                new WrappingImplementation(this, context).ImplementWrapper();
            }

            public override MethodBodyTransformationOptions GetOptions(MetadataDeclaration originalTargetElement, MethodSemantics semantic)
            {
            	// No extra transformation options are requested, so the wrapper is built with the
            	// framework defaults.
            	return MethodBodyTransformationOptions.None;
            }

            [LicenseProvider(typeof(LicenseProviding.ProductLicenseProvider))]
            private partial class WrappingImplementation :
                MethodBodyWrappingImplementation
            {
                /// <summary>
                /// `ResolveHandlerMethods` has to run before `Implement`, because the success and
                /// exception hooks emit calls through the fields it fills in.
                /// </summary>
                public void ImplementWrapper()
                {
                    this.ResolveHandlerMethods();
                    ModuleDeclaration module = (ModuleDeclaration) ((EpilogueTransformationInstance) this.xi7b66Wc8).AspectWeaver.Module;
                    // A null or empty `Axvx7x9yI` (the error-handler name used in
                    // `ResolveHandlerMethods`) means no error handler, so no exception type is
                    // passed below.
                    bool hasErrorHandler = !string.IsNullOrEmpty(((EpilogueTransformationInstance) this.xi7b66Wc8).Axvx7x9yI);
                    ITypeSignature exceptionType = hasErrorHandler ? (ITypeSignature) module.Cache.GetType(typeof(Exception)) : null;
                    // `Exception` is passed as the single caught type only when an error handler
                    // is named; otherwise the exception-type argument is null.
                    this.Implement(false, true, false, hasErrorHandler ? new ITypeSignature[] {exceptionType} : null);
                    this.Context.AddRedirection(this.Redirection);
                }

                private void ResolveHandlerMethods()
                {
                    EpilogueTransformationInstance instance = (EpilogueTransformationInstance) this.xi7b66Wc8;
                    // The target method is stored so that both emit hooks can reach its declaring
                    // type for the `ldtoken` operand.
                    this.vwb7DtFe2 = (MethodDefDeclaration) this.P58HBFoaa.TargetElement;
                    TypeDefDeclaration handlerTypeDefinition = (TypeDefDeclaration) instance.CtiZ3pjIS.GetTypeDefinition();
                    if (handlerTypeDefinition == null)
                    {
                        // With no resolvable handler type definition, this returns before either
                        // handler method field is set.
                        return;
                    }
                    IType handlerType = (IType) GenericHelper.GetCanonicalGenericInstance(handlerTypeDefinition);
                    ModuleDeclaration module = (ModuleDeclaration) instance.AspectWeaver.Module;
                    // A static method of `System.Type` taking a `RuntimeTypeHandle`, looked up by
                    // a string-table name. Its return type also becomes the first parameter type
                    // of both handler signatures.
                    this.ptNRqbYxJ = module.FindMethod(typeof(System.Type).GetMethod(StringTable.Messages.gx1Jhg4vKT(64), new System.Type[] {typeof(RuntimeTypeHandle)}), BindingOptions.Default);
                    // The success handler must be an instance method returning void and taking
                    // exactly one parameter of that return type; the lookup below matches this
                    // signature.
                    MethodSignature handlerSignature = new MethodSignature(module, CallingConvention.HasThis, module.Cache.GetIntrinsic(IntrinsicType.Void), new ITypeSignature[] {this.ptNRqbYxJ.ReturnType}, 0);
                    this.tnN8DSGMW = (IMethod) handlerType.Methods.GetMethod(instance.aYeVFNaxy, handlerSignature.Translate(module), BindingOptions.Default).Translate(module);
                    if (string.IsNullOrEmpty(instance.Axvx7x9yI))
                    {
                        return;
                    }
                    // The error handler takes the same first parameter plus an `Exception`, again
                    // as an instance void method.
                    MethodSignature errorHandlerSignature = new MethodSignature(module, CallingConvention.HasThis, module.Cache.GetIntrinsic(IntrinsicType.Void), new ITypeSignature[] {this.ptNRqbYxJ.ReturnType, (ITypeSignature) module.FindType(typeof(Exception), BindingOptions.Default)}, 0);
                    this.VpS5x585W = (IMethod) handlerType.Methods.GetMethod(instance.Axvx7x9yI, errorHandlerSignature.Translate(module), BindingOptions.Default).Translate(module);
                }

                protected override void ImplementOnException(InstructionBlock block, ITypeSignature exceptionType, InstructionWriter writer)
                {
                    ModuleDeclaration module = (ModuleDeclaration) ((EpilogueTransformationInstance) this.xi7b66Wc8).AspectWeaver.Module;
                    MethodBodyDeclaration methodBody = block.MethodBody;
                    // A new `Exception` local is added at the root block, because the catch block
                    // begins with the exception object on the stack and it must be stored before
                    // the other arguments are pushed.
                    LocalVariableSymbol exceptionLocal = methodBody.RootInstructionBlock.DefineLocalVariable(module.Cache.GetType(typeof(Exception)), StringTable.Messages.gx1Jhg4vKT(102));
                    InstructionSequence sequence = methodBody.CreateInstructionSequence();
                    block.AddInstructionSequence(sequence, NodePosition.Before, null);
                    // Using the canonical generic instance means that for a generic declaring type
                    // such as `Foo<T>`, the `ldtoken` names `Foo<T>` over its own parameter. At
                    // run time it then yields the closed type actually being built, e.g.
                    // `Foo<int>`.
                    ITypeSignature declaringType = ((ITypeSignature) GenericHelper.GetCanonicalGenericInstance(this.vwb7DtFe2.DeclaringType)).TranslateType(module);
                    writer.AttachInstructionSequence(sequence);
                    // A hidden sequence point keeps debuggers from stepping into the woven
                    // instructions.
                    writer.EmitSymbolSequencePoint(SymbolSequencePoint.Hidden);
                    writer.EmitInstructionLocalVariable(OpCodeNumber.Stloc, exceptionLocal);
                    // Pushes `this`, then the type value, then the stored exception, matching the
                    // error handler's `(this, type, exception)` call order.
                    writer.EmitInstruction(OpCodeNumber.Ldarg_0);
                    writer.EmitInstructionType(OpCodeNumber.Ldtoken, declaringType);
                    writer.EmitInstructionMethod(OpCodeNumber.Call, this.ptNRqbYxJ);
                    writer.EmitInstructionLocalVariable(OpCodeNumber.Ldloc, exceptionLocal);
                    writer.EmitInstructionMethod(OpCodeNumber.Call, this.VpS5x585W);
                    // `rethrow` rather than `throw` re-raises the original exception with its
                    // stack trace once the error handler returns.
                    writer.EmitInstruction(OpCodeNumber.Rethrow);
                    writer.DetachInstructionSequence();
                }

                /// <summary>
                /// Nothing is emitted on exit, so the handler runs only after a normal completion
                /// or inside the catch block.
                /// </summary>
                protected override void ImplementOnExit(InstructionBlock block, InstructionWriter writer)
                {
                }

                protected override void ImplementOnSuccess(InstructionBlock block, InstructionWriter writer)
                {
                    ModuleDeclaration module = (ModuleDeclaration) ((EpilogueTransformationInstance) this.xi7b66Wc8).AspectWeaver.Module;
                    MethodBodyDeclaration methodBody = block.MethodBody;
                    InstructionSequence sequence = methodBody.CreateInstructionSequence();
                    block.AddInstructionSequence(sequence, NodePosition.Before, null);
                    ITypeSignature declaringType = ((ITypeSignature) GenericHelper.GetCanonicalGenericInstance(this.vwb7DtFe2.DeclaringType)).TranslateType(module);
                    writer.AttachInstructionSequence(sequence);
                    writer.EmitSymbolSequencePoint(SymbolSequencePoint.Hidden);
                    // Same argument sequence as the exception hook minus the exception: `this`,
                    // the type token turned into a value by the resolved method, then the
                    // success-handler call.
                    writer.EmitInstruction(OpCodeNumber.Ldarg_0);
                    writer.EmitInstructionType(OpCodeNumber.Ldtoken, declaringType);
                    writer.EmitInstructionMethod(OpCodeNumber.Call, this.ptNRqbYxJ);
                    writer.EmitInstructionMethod(OpCodeNumber.Call, this.tnN8DSGMW);
                    writer.DetachInstructionSequence();
                }

                /// <summary>
                /// Nothing is emitted on entry; all woven work happens after the original body.
                /// </summary>
                protected override void ImplementOnEntry(InstructionBlock block, InstructionWriter writer)
                {
                }
            }
        }
    }
}
