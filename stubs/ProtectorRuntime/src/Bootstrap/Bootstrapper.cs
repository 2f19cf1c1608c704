// Stand-in for the start-up hook the protector calls at the top of protected methods and constructors.
// It starts the protector's runtime (string tables, integrity checks); that runtime is not built, so
// there is nothing to start.
namespace Bootstrap
{
    public static class Bootstrapper
    {
        public static void Initialize()
        {
        }
    }
}
