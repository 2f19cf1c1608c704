/*
 * Holds the UpdatePermission identifier as a compile-time string constant.
 */
namespace DORSANEX.ToolManagement.Api
{
    public static class Permissions
    {
        public const string UpdatePermission = "fcfb22ca-8d51-4756-9f41-6308288b52db";
    }
}
