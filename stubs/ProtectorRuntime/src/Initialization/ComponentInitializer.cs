// Stand-in for the protector's start-up hook as the launcher names it (see Bootstrap.Bootstrapper): the
// runtime it would start is not built, so there is nothing to start.
namespace Initialization
{
    public static class ComponentInitializer
    {
        public static void Prepare()
        {
        }
    }
}
