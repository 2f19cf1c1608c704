namespace AspectWeaving2
{
  internal partial class TypeAspectWeaver
  {
    private FactoryMethodWeaving.FactoryMethodTransformation factoryMethodTransformation;

    private partial class TypeAspectWeaverInstance
    {
      public TypeAspectWeaverInstance(TypeAspectWeaver aspectWeaver, PostSharp.Sdk.AspectWeaver.AspectInstanceInfo aspectInstanceInfo)
        : base(aspectWeaver, aspectInstanceInfo)
      {
      }
    }
  }
}
