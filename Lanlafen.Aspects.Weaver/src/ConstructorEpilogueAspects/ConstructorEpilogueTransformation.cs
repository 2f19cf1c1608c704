/*
 * Weaves an epilogue into each target method with PostSharp. When the original body completes
 * normally, it calls a handler method with the target's `this` as receiver and the declaring
 * type's System.Type as argument. If an error handler name is set, any exception is caught, passed
 * with that Type to the error handler, then rethrown. CreateTransformationInstance reads the
 * handler type and names from the ImplementConstructorEpilogue aspect. Implement then builds an
 * EpilogueWrappingImplementation, whose WeaveEpilogue resolves the handler methods into fields
 * before the base Implement runs the ImplementOn* callbacks that read them.
 */
using PostSharp.Sdk.AspectWeaver.Transformations;


namespace ConstructorEpilogueAspects
{
	internal partial class ConstructorEpilogueTransformation : MethodBodyTransformation
	{
		/// <summary>
		/// Returns a fixed label whatever the semantics.
		/// </summary>
		public override string GetDisplayName(PostSharp.Sdk.CodeModel.MethodSemantics semantics)
		{
			return "CreateImplementationEpilogue";
		}

		public PostSharp.Sdk.AspectWeaver.AspectWeaverTransformationInstance CreateTransformationInstance(PostSharp.Sdk.AspectWeaver.AspectWeaverInstance aspectWeaverInstance)
		{
			// The cast throws InvalidCastException if the weaver instance carries any other aspect
			// type.
			Lanlafen.Aspects.ImplementConstructorEpilogue aspect = (Lanlafen.Aspects.ImplementConstructorEpilogue)aspectWeaverInstance.Aspect;
			PostSharp.Sdk.CodeModel.ModuleDeclaration module = this.AspectWeaver.Module;

			// Maps the aspect's reflection type into this module's type cache, so later lookups
			// and emitted calls refer to it from the woven module.
			PostSharp.Sdk.CodeModel.ITypeSignature handlerType = module.Cache.GetType(aspect.HandlerType);
			string methodName = aspect.HandlerMethodName;
			string methodErrorName = aspect.ErrorHandlerMethodName;

			// The error handler name may be null or empty, which later means that exceptions are
			// not handled.
			return new EpilogueTransformationInstance(this, aspectWeaverInstance, handlerType, methodName, methodErrorName);
		}

		private partial class EpilogueTransformationInstance : PostSharp.Sdk.AspectWeaver.Transformations.MethodBodyTransformationInstance
		{
			/// <inheritdoc/>
			public override void Implement(PostSharp.Sdk.AspectInfrastructure.MethodBodyTransformationContext context)
			{
				// A fresh wrapping implementation is made for each target, because it stores
				// per-method state such as the target method and resolved handlers.
				new EpilogueWrappingImplementation(this,context).WeaveEpilogue();
			}

			public override PostSharp.Sdk.AspectInfrastructure.MethodBodyTransformationOptions GetOptions(PostSharp.Sdk.CodeModel.MetadataDeclaration targetElement, PostSharp.Sdk.CodeModel.MethodSemantics semantics)
			{
				return PostSharp.Sdk.AspectInfrastructure.MethodBodyTransformationOptions.None;
			}

			private partial class EpilogueWrappingImplementation : PostSharp.Sdk.AspectWeaver.MethodBodyWrappingImplementation
			{
				/// <summary>
				/// Handler resolution must come first, because the ImplementOn* callbacks invoked
				/// from Implement emit calls to the resolved methods.
				/// </summary>
				public void WeaveEpilogue()
				{
					ResolveHandlerMethods();
					PostSharp.Sdk.CodeModel.ModuleDeclaration module;
					module = transformationInstance.AspectWeaver.Module;
					bool hasRedirections = false;
					// Only a non-empty error handler name requests a catch clause; the same test
					// in ResolveHandlerMethods decides whether errorHandlerMethod is resolved.
					hasRedirections = !string.IsNullOrEmpty(((EpilogueTransformationInstance)transformationInstance).errorHandlerMethodName);
					PostSharp.Sdk.CodeModel.ITypeSignature exceptionType = hasRedirections ? module.Cache.GetType(typeof(System.Exception)) : null;
					// The catch type list holds just System.Exception when an error handler is
					// named, and is null otherwise.
					Implement(false, true, false, hasRedirections?new PostSharp.Sdk.CodeModel.ITypeSignature[]{exceptionType}:null);
					// Registers the wrapper's redirection with the context once Implement has
					// built it.
					this.Context.AddRedirection(this.Redirection);
				}

				private void ResolveHandlerMethods()
				{
					EpilogueTransformationInstance instance = (EpilogueTransformationInstance)transformationInstance;
					targetMethod = (PostSharp.Sdk.CodeModel.MethodDefDeclaration)transformationContext.TargetElement;

					// If no type definition can be reached, this returns before any handler method
					// is resolved.
					PostSharp.Sdk.CodeModel.TypeDefDeclaration handlerTypeDefinition = instance.handlerType.GetTypeDefinition();
					if (handlerTypeDefinition == null)
					{
						return;
					}

					// Uses the canonical generic instance, so a generic handler type is searched
					// over its own generic parameters.
					PostSharp.Sdk.CodeModel.IType type = (PostSharp.Sdk.CodeModel.IType)PostSharp.Sdk.CodeModel.GenericHelper.GetCanonicalGenericInstance(handlerTypeDefinition);
					PostSharp.Sdk.CodeModel.ModuleDeclaration module = transformationInstance.AspectWeaver.Module;

					// GetTypeFromHandle(RuntimeTypeHandle) turns the ldtoken result into a
					// System.Type; its return type also serves as the handler's parameter type.
					getTypeFromHandleMethod = module.FindMethod(typeof(System.Type).GetMethod("GetTypeFromHandle", new System.Type[] {typeof(System.RuntimeTypeHandle)}), PostSharp.Sdk.CodeModel.BindingOptions.Default);

					// Builds the expected success handler shape: an instance method returning void
					// that takes one System.Type.
					PostSharp.Sdk.CodeModel.MethodSignature handlerSignature = new PostSharp.Sdk.CodeModel.MethodSignature(module, PostSharp.Sdk.CodeModel.CallingConvention.HasThis, module.Cache.GetIntrinsic(PostSharp.Sdk.CodeModel.IntrinsicType.Void), new PostSharp.Sdk.CodeModel.ITypeSignature[] {getTypeFromHandleMethod.ReturnType}, 0);
					// The lookup matches both name and signature, and the result is translated
					// into this module so it can be emitted as a call operand.
					handlerMethod = (PostSharp.Sdk.CodeModel.IMethod)type.Methods.GetMethod(instance.handlerMethodName, handlerSignature.Translate(module), PostSharp.Sdk.CodeModel.BindingOptions.Default).Translate(module);

					if (string.IsNullOrEmpty(instance.errorHandlerMethodName))
					{
						return;
					}

					// The error handler shape is an instance void method taking (System.Type,
					// System.Exception).
					PostSharp.Sdk.CodeModel.MethodSignature errorHandlerSignature = new PostSharp.Sdk.CodeModel.MethodSignature(module, PostSharp.Sdk.CodeModel.CallingConvention.HasThis, module.Cache.GetIntrinsic(PostSharp.Sdk.CodeModel.IntrinsicType.Void), new PostSharp.Sdk.CodeModel.ITypeSignature[] {getTypeFromHandleMethod.ReturnType, module.FindType(typeof(System.Exception), PostSharp.Sdk.CodeModel.BindingOptions.Default)}, 0);
					errorHandlerMethod = (PostSharp.Sdk.CodeModel.IMethod)type.Methods.GetMethod(instance.errorHandlerMethodName, errorHandlerSignature.Translate(module), PostSharp.Sdk.CodeModel.BindingOptions.Default).Translate(module);
				}

				/// <inheritdoc/>
				protected override void ImplementOnException(PostSharp.Sdk.CodeModel.InstructionBlock block, PostSharp.Sdk.CodeModel.ITypeSignature exceptionType, PostSharp.Sdk.CodeModel.InstructionWriter writer)
				{
					PostSharp.Sdk.CodeModel.ModuleDeclaration module;
					PostSharp.Sdk.CodeModel.MethodBodyDeclaration methodBody;
					PostSharp.Sdk.CodeModel.LocalVariableSymbol exceptionSymbol;
					PostSharp.Sdk.CodeModel.InstructionSequence sequence;
					PostSharp.Sdk.CodeModel.ITypeSignature tmpInstance;

					module = transformationInstance.AspectWeaver.Module;
					methodBody = block.MethodBody;
					// Local that holds the caught exception, because the catch block is entered
					// with the exception on the evaluation stack.
					exceptionSymbol = methodBody.RootInstructionBlock.DefineLocalVariable(module.Cache.GetType(typeof(System.Exception)), "");
					sequence = methodBody.CreateInstructionSequence();
					// Inserts the new sequence before the block's existing content.
					block.AddInstructionSequence(sequence, PostSharp.Sdk.Collections.NodePosition.Before, null);
					// Canonical instance of the declaring type, so for a generic class the token
					// names the type over its own generic parameters.
					tmpInstance = ((PostSharp.Sdk.CodeModel.ITypeSignature)PostSharp.Sdk.CodeModel.GenericHelper.GetCanonicalGenericInstance(targetMethod.DeclaringType)).TranslateType(module);

					writer.AttachInstructionSequence(sequence);
					writer.EmitSymbolSequencePoint(PostSharp.Reflection.SymbolSequencePoint.Hidden);
					// Pops the caught exception into the local before the call arguments are
					// pushed.
					writer.EmitInstructionLocalVariable(PostSharp.Sdk.CodeModel.OpCodeNumber.Stloc, exceptionSymbol);
					// Stack becomes this, Type, exception, matching the instance call
					// errorHandlerMethod(Type, Exception).
					writer.EmitInstruction(PostSharp.Sdk.CodeModel.OpCodeNumber.Ldarg_0);
					writer.EmitInstructionType(PostSharp.Sdk.CodeModel.OpCodeNumber.Ldtoken, tmpInstance);
					writer.EmitInstructionMethod(PostSharp.Sdk.CodeModel.OpCodeNumber.Call, getTypeFromHandleMethod);
					writer.EmitInstructionLocalVariable(PostSharp.Sdk.CodeModel.OpCodeNumber.Ldloc, exceptionSymbol);
					writer.EmitInstructionMethod(PostSharp.Sdk.CodeModel.OpCodeNumber.Call, errorHandlerMethod);
					// Rethrow re-raises the caught exception with its original stack trace, so the
					// handler only observes the failure.
					writer.EmitInstruction(PostSharp.Sdk.CodeModel.OpCodeNumber.Rethrow);
					writer.DetachInstructionSequence();
				}

				/// <inheritdoc/>
				protected override void ImplementOnExit(PostSharp.Sdk.CodeModel.InstructionBlock block, PostSharp.Sdk.CodeModel.InstructionWriter writer)
				{
				}

				/// <inheritdoc/>
				protected override void ImplementOnSuccess(PostSharp.Sdk.CodeModel.InstructionBlock block, PostSharp.Sdk.CodeModel.InstructionWriter writer)
				{
					PostSharp.Sdk.CodeModel.ModuleDeclaration module;
					PostSharp.Sdk.CodeModel.MethodBodyDeclaration methodBody;
					PostSharp.Sdk.CodeModel.InstructionSequence sequence;
					PostSharp.Sdk.CodeModel.ITypeSignature tmpInstance;

					module = transformationInstance.AspectWeaver.Module;
					methodBody = (PostSharp.Sdk.CodeModel.MethodBodyDeclaration)block.MethodBody;
					sequence = methodBody.CreateInstructionSequence();
					block.AddInstructionSequence(sequence, PostSharp.Sdk.Collections.NodePosition.Before, null);
					// Same type token as the error path, so both handlers receive the same Type.
					tmpInstance = ((PostSharp.Sdk.CodeModel.ITypeSignature)PostSharp.Sdk.CodeModel.GenericHelper.GetCanonicalGenericInstance(targetMethod.DeclaringType)).TranslateType(module);

					writer.AttachInstructionSequence(sequence);
					writer.EmitSymbolSequencePoint(PostSharp.Reflection.SymbolSequencePoint.Hidden);
					// Stack becomes this, Type, matching the instance call handlerMethod(Type).
					writer.EmitInstruction(PostSharp.Sdk.CodeModel.OpCodeNumber.Ldarg_0);
					writer.EmitInstructionType(PostSharp.Sdk.CodeModel.OpCodeNumber.Ldtoken, tmpInstance);
					writer.EmitInstructionMethod(PostSharp.Sdk.CodeModel.OpCodeNumber.Call, getTypeFromHandleMethod);
					writer.EmitInstructionMethod(PostSharp.Sdk.CodeModel.OpCodeNumber.Call, handlerMethod);
					writer.DetachInstructionSequence();
				}

				/// <inheritdoc/>
				protected override void ImplementOnEntry(PostSharp.Sdk.CodeModel.InstructionBlock block, PostSharp.Sdk.CodeModel.InstructionWriter writer)
				{
				}
			}
		}
	}
}
