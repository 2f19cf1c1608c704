namespace LicensedWeaving
{
    using PostSharp.Sdk.AspectWeaver;
    using PostSharp.Sdk.AspectWeaver.AspectWeavers;

    internal partial class LicensedTypeWeaver
    {
        private AspectWeaving.ConstructorImplementationTransformation gp4iuEFbb;

        private partial class LicensedTypeWeaverInstance
        {
            public LicensedTypeWeaverInstance(TypeLevelAspectWeaver aspectWeaver, AspectInstanceInfo aspectInstanceInfo)
                : base(aspectWeaver, aspectInstanceInfo)
            {
            }
        }
    }
}
