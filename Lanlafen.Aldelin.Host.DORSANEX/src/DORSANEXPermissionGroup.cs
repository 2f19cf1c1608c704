namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Identifiers of the groups that permissions are listed under; the same const rule applies as
    /// in DORSANEXPermission.
    /// </summary>
    public static class DORSANEXPermissionGroup
    {
        public const string DORSANEX = "9B74F471-CEA9-4D69-8AB3-E6AEA35E020D";
        public const string Excel = "562B1ABF-CA56-4756-9179-D04312EFF114";
        public const string ToolManagement = "28A8BADF-635D-44B4-975E-0509AEC2E2EE";
    }
}
