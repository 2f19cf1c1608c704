using PostSharp.Sdk.AspectWeaver;
using PostSharp.Sdk.CodeModel;

namespace FactoryMethodWeaving {
  internal partial class FactoryMethodTransformation {
    public FactoryMethodTransformation(AspectWeaver aspectWeaver) : base(aspectWeaver) {
    }

    private partial class FactoryMethodInstance {
      /// <summary>
      /// Parameter types of the factory method and of the constructor it calls, in order.
      /// </summary>
      private readonly ITypeSignature[] parameterTypes;

      public FactoryMethodInstance(FactoryMethodTransformation transformation, AspectWeaverInstance aspectWeaverInstance, ITypeSignature[] parameterTypes)
        : base(transformation, aspectWeaverInstance) {
        this.parameterTypes = parameterTypes;
      }
    }

    private sealed partial class TypeSignatureMapper {
      /// <summary>
      /// Module the types are mapped into.
      /// </summary>
      public ModuleDeclaration module;
    }
  }
}
