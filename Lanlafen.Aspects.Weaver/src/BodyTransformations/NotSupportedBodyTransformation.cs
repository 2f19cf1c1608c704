/*
 * Rewrites a target method's body at weave time so that it throws InvalidOperationException. The
 * string in p7lX7efJB becomes the exception message when it is non-empty; otherwise the
 * parameterless constructor is used. The transformation hands each aspect weaver instance its own
 * NotSupportedBodyTransformationInstance. Implement then swaps in a fresh root instruction block
 * with a single sequence and writes the throw into it. ExceptionConstructors looks up both
 * constructor references in the module being woven, and those references are fetched through the
 * module's cache.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Security.Permissions;
using System.Windows.Forms;
using PostSharp.Reflection;
using PostSharp.Sdk.CodeModel;
using PostSharp.Sdk.Collections;
using PostSharp.Sdk.AspectWeaver;
using PostSharp.Sdk.AspectInfrastructure;
using PostSharp.Sdk.AspectWeaver.Transformations;
using Lanlafen.Aspects;

namespace BodyTransformations
{
    [LicenseProvider(typeof(nAUGRD2mePlOOSSkNrt.LicenseHelper))]
    internal partial class NotSupportedBodyTransformation : MethodBodyTransformation
	{		
        [MethodImpl(MethodImplOptions.NoInlining)]
		public override string GetDisplayName (MethodSemantics semantics)
		{
			return "NotSupportedAttribute.public override void OnInvoke(MethodExecutionArgs args)";
		}

        /// <summary>
        /// Called from the weaver instance's ProvideAspectTransformations, once per aspect
        /// instance, which pairs this shared transformation with that instance.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AspectWeaverTransformationInstance CreateTransformationInstance( AspectWeaverInstance aspectWeaverInstance )
        {
            return new NotSupportedBodyTransformationInstance( this, aspectWeaverInstance );
        }

        [LicenseProvider(typeof(nAUGRD2mePlOOSSkNrt.LicenseHelper))]
        private partial class NotSupportedBodyTransformationInstance : MethodBodyTransformationInstance
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            public override void Implement(MethodBodyTransformationContext context)
            {
                MethodDefDeclaration methodDef = ( MethodDefDeclaration )context.TargetElement;
                MethodBodyDeclaration methodBody = methodDef.MethodBody;

                InstructionWriter writer = new InstructionWriter();

                try
                {
                    ExceptionConstructors constructors = new ExceptionConstructors();

                    // Assigning a new root block replaces the method's existing instruction tree,
                    // so none of the method's original instructions remain in the woven body.
                    methodBody.RootInstructionBlock = methodBody.CreateInstructionBlock();

                    InstructionSequence sequence = methodBody.CreateInstructionSequence();

                    methodBody.RootInstructionBlock.AddInstructionSequence(sequence, NodePosition.Before, null);
                    
                    writer.AttachInstructionSequence( sequence );

                    // A hidden sequence point keeps debuggers from mapping the injected throw to a
                    // source line.
                    writer.EmitSymbolSequencePoint( SymbolSequencePoint.Hidden );

                    String text = ( String )p7lX7efJB;
                    // Null and "" both give false, so no Ldstr is emitted and the parameterless
                    // constructor is chosen below; a string such as "x" is pushed here and
                    // consumed by the one-string constructor.
                    bool hasText = !String.IsNullOrEmpty( text );

                    if ( hasText )
                        writer.EmitInstructionString( OpCodeNumber.Ldstr, new LiteralString( text ) );

                    // Both lookup methods read this field, so it must be set before either cache
                    // call below.
                    constructors.module = ( ModuleDeclaration )this.AspectWeaver.Module;
                    
                    IMethod messageConstructor = constructors.module.Cache.GetItem<IMethod>( constructors.GetMessageConstructor );
                    IMethod defaultConstructor = constructors.module.Cache.GetItem<IMethod>( constructors.GetDefaultConstructor );

                    // The same hasText flag decides both the push and the constructor, which keeps
                    // the evaluation stack balanced: the string constructor pops exactly the one
                    // string pushed above.
                    writer.EmitInstructionMethod( OpCodeNumber.Newobj, hasText ? messageConstructor : defaultConstructor );

                    writer.EmitInstruction( OpCodeNumber.Throw );

                    // Detaching here finishes writing into the sequence before the finally block
                    // disposes the writer.
                    writer.DetachInstructionSequence( );
                }
                finally
                {
                    if ( writer != null )
                        ((IDisposable)writer).Dispose();
                }
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public override MethodBodyTransformationOptions GetOptions(MetadataDeclaration target, MethodSemantics semantics)
            {
                return MethodBodyTransformationOptions.VisistTargetMethod;
            }

            [LicenseProvider(typeof(nAUGRD2mePlOOSSkNrt.LicenseHelper))]
            internal sealed partial class ExceptionConstructors
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                public ExceptionConstructors( )
                {
                    // LicenseManager.Validate throws LicenseException when no valid license is
                    // granted for this type, so construction stops before the bootstrap call in
                    // that case.
                    LicenseManager.Validate( typeof( ExceptionConstructors ) );
                    Bootstrap.Bootstrapper.Initialize( );
                }

                [MethodImpl(MethodImplOptions.NoInlining)]
                public IMethod GetMessageConstructor()
                {
                    // DontThrowException asks for a null result instead of an exception when the
                    // string constructor cannot be bound in the module.
                    return module.FindMethod( typeof( InvalidOperationException ).GetConstructor(new Type[]{typeof( String )}), BindingOptions.DontThrowException);
                }

                [MethodImpl(MethodImplOptions.NoInlining)]
                public IMethod GetDefaultConstructor()
                {
                    return module.FindMethod( typeof( InvalidOperationException ).GetConstructor(Type.EmptyTypes), BindingOptions.DontThrowException);
                }
            }
        }
    }
}
