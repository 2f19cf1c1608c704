// Stand-in for the start-up hooks the protector calls at the top of protected methods and constructors
// (under the names it gave them in the weaver plug-in). They start the protector's runtime (string tables,
// integrity checks); that runtime is not built, so there is nothing to start.
namespace Bootstrap
{
    public static class Initializer
    {
        public static void WarmUp()
        {
        }
    }
}

namespace App.Core
{
    public static class Placeholder
    {
        public static void DoNothing()
        {
        }
    }
}

namespace LicenseSupport
{
    public static class FlowGuard
    {
        public static void uZI3wOozRZqtF()
        {
        }
    }
}
