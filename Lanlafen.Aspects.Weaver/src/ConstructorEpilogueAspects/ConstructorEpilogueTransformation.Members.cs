using PostSharp.Sdk.AspectWeaver.Transformations;


namespace ConstructorEpilogueAspects
{
	internal partial class ConstructorEpilogueTransformation
	{
		public ConstructorEpilogueTransformation(PostSharp.Sdk.AspectWeaver.AspectWeaver aspectWeaver) : base(aspectWeaver)
		{
		}

		private partial class EpilogueTransformationInstance
		{
			private readonly PostSharp.Sdk.CodeModel.ITypeSignature handlerType;
			private readonly string handlerMethodName;
			private readonly string errorHandlerMethodName;

			public EpilogueTransformationInstance(ConstructorEpilogueTransformation transformation, PostSharp.Sdk.AspectWeaver.AspectWeaverInstance aspectWeaverInstance, PostSharp.Sdk.CodeModel.ITypeSignature handlerType, string handlerMethodName, string errorHandlerMethodName)
				: base(transformation, aspectWeaverInstance)
			{
				this.handlerType = handlerType;
				this.handlerMethodName = handlerMethodName;
				this.errorHandlerMethodName = errorHandlerMethodName;
			}

			private partial class EpilogueWrappingImplementation
			{
				private readonly MethodBodyTransformationInstance transformationInstance;
				private readonly PostSharp.Sdk.AspectInfrastructure.MethodBodyTransformationContext transformationContext;
				private PostSharp.Sdk.CodeModel.MethodDefDeclaration targetMethod;
				private PostSharp.Sdk.CodeModel.IMethod getTypeFromHandleMethod;
				private PostSharp.Sdk.CodeModel.IMethod handlerMethod;
				private PostSharp.Sdk.CodeModel.IMethod errorHandlerMethod;

				public EpilogueWrappingImplementation(MethodBodyTransformationInstance transformationInstance, PostSharp.Sdk.AspectInfrastructure.MethodBodyTransformationContext transformationContext)
					: base(transformationContext)
				{
					this.transformationInstance = transformationInstance;
					this.transformationContext = transformationContext;
				}
			}
		}
	}
}
