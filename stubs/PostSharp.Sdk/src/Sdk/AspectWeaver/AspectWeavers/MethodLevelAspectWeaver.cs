// Stand-in for PostSharp's method-level aspect weaver and its instance: aspects applied to methods.
namespace PostSharp.Sdk.AspectWeaver.AspectWeavers
{
    public abstract class MethodLevelAspectWeaver : AspectWeaver
    {
    }

    public abstract class MethodLevelAspectWeaverInstance : AspectWeaverInstance
    {
        protected MethodLevelAspectWeaverInstance(MethodLevelAspectWeaver aspectWeaver, AspectInstanceInfo aspectInstanceInfo)
            : base(aspectWeaver, aspectInstanceInfo)
        {
        }
    }
}
