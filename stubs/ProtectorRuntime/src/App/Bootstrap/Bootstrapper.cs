// Stand-in for the protector's start-up hook as the App namespaces name it (see Bootstrap.Bootstrapper):
// the runtime it would start is not built, so there is nothing to start.
namespace App.Bootstrap
{
    public static class Bootstrapper
    {
        public static void EmptyHook()
        {
        }

        public static void Initialize()
        {
        }
    }
}
