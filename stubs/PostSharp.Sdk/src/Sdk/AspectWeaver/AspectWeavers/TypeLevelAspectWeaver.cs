// Stand-in for PostSharp's type-level aspect weaver and its instance: aspects applied to types.
namespace PostSharp.Sdk.AspectWeaver.AspectWeavers
{
    public abstract class TypeLevelAspectWeaver : AspectWeaver
    {
    }

    public abstract class TypeLevelAspectWeaverInstance : AspectWeaverInstance
    {
        protected TypeLevelAspectWeaverInstance(TypeLevelAspectWeaver aspectWeaver, AspectInstanceInfo aspectInstanceInfo)
            : base(aspectWeaver, aspectInstanceInfo)
        {
        }
    }
}
