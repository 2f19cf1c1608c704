/*
 * Weaves into a target type a private static method that passes its arguments to one of the type's
 * instance constructors and returns the new object. CreateTransformationInstance maps the aspect's
 * ParameterTypes to type signatures of the module and hands them to a per-target instance.
 * Implement then looks up the matching constructor, declares the method with one parameter per
 * type and writes its IL body. If the constructor lookup throws, an error is logged and nothing is
 * added to the type.
 */
using System;
using System.Linq;
using PostSharp;
using PostSharp.Extensibility;
using PostSharp.Sdk.AspectInfrastructure;
using PostSharp.Sdk.AspectWeaver;
using PostSharp.Sdk.AspectWeaver.Transformations;
using PostSharp.Sdk.CodeModel;
using PostSharp.Sdk.CodeWeaver;
using PostSharp.Sdk.Collections;
using Lanlafen.Aspects;
using Lanlafen.Aspects.Helpers;

namespace FactoryMethodWeaving
{
    internal partial class FactoryMethodTransformation : StructuralTransformation
    {
        public override string GetDisplayName(MethodSemantics semantic)
        {
            // The display name is the same whatever semantic is passed.
            return "ImplementFactoryMethod";
        }

        public AspectWeaverTransformationInstance CreateTransformationInstance(AspectWeaverInstance aspectWeaverInstance)
        {
            var module = AspectWeaver.Module;
            var aspect = (ImplementFactoryMethod) aspectWeaverInstance.Aspect;
            // Order is kept, so it fixes the parameter order of both the constructor lookup and
            // the generated method.
            var parameterTypes = aspect.ParameterTypes.Select(t => (ITypeSignature) module.Cache.GetType(t)).ToArray();
            return new FactoryMethodTransformationInstance(this, aspectWeaverInstance, parameterTypes);
        }

        private partial class FactoryMethodTransformationInstance : StructuralTransformationInstance
        {
            public override void Implement(TransformationContext transformationContext)
            {
                var type = (TypeDefDeclaration) transformationContext.TargetElement;
                var returnType = (IType) GenericHelper.GetCanonicalGenericInstance(type);
                var module = AspectWeaver.Module;
                WeavingHelper helper = new WeavingHelper(module);
                // Instance constructor shape: HasThis, void return, tvGqml158 as the parameter
                // types and zero generic parameters.
                MethodSignature ctorSignature = new MethodSignature(
                    module, CallingConvention.HasThis, module.Cache.GetIntrinsic(IntrinsicType.Void), 
                    tvGqml158, 0);

                IMethod ctor;
                // A failed lookup is reported as AWE00002 at the type and ends Implement before
                // the method is created or added.
                try {
                    ctor = returnType.Methods.GetMethod(AspectHelper.CtorName, ctorSignature.Translate(module), BindingOptions.Default);
                }
                catch (Exception error) {
                    ErrorLog.Write(MessageLocation.Of(type), SeverityType.Error, "AWE00002: {0}", error);
                    return;
                }
                
                var factory = new MethodDefDeclaration {
                    Name = AspectHelper.AspectedFactoryMethodName,
                    CallingConvention = CallingConvention.Default,
                    Attributes = 
                        System.Reflection.MethodAttributes.Private | 
                        System.Reflection.MethodAttributes.Static
                };
                type.Methods.Add(factory);

                factory.ReturnParameter = new ParameterDeclaration();
                factory.ReturnParameter.ParameterType = returnType;
                factory.ReturnParameter.Attributes = System.Reflection.ParameterAttributes.Retval;

                factory.CustomAttributes.Add(helper.GetDebuggerNonUserCodeAttribute());
                factory.CustomAttributes.Add(helper.GetCompilerGeneratedAttribute());

                // Parameters are named by position, so two types give arg0 and arg1 in the
                // constructor's order.
                for (int i = 0; i < tvGqml158.Length; i++) {
                    var parameter = new ParameterDeclaration(
                        i, "arg" + i, tvGqml158[i]);
                    factory.Parameters.Add(parameter);
                }

                var body = new MethodBodyDeclaration();
                factory.MethodBody = body;

                // One root block holding a single sequence carries the whole body.
                var block = body.CreateInstructionBlock();
                body.RootInstructionBlock = block;
                var sequence = body.CreateInstructionSequence();
                block.AddInstructionSequence(sequence, NodePosition.After, null);

                using (var writer = new InstructionWriter()) {
                    writer.AttachInstructionSequence(sequence);
                    // Each argument is loaded in order, then newobj calls the constructor and ret
                    // returns the object. For two types this gives ldarg arg0, ldarg arg1, newobj,
                    // ret.
                    for (int i = 0; i < tvGqml158.Length; i++) {
                        writer.EmitInstructionParameter(OpCodeNumber.Ldarg, factory.Parameters[i]);
                    }
                    writer.EmitInstructionMethod(OpCodeNumber.Newobj, ctor);
                    writer.EmitInstruction(OpCodeNumber.Ret);
                    writer.DetachInstructionSequence();
                }
            }
        }
    }
}
