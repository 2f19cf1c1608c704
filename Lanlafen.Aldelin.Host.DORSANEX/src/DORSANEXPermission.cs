/*
 * Fixed permission identifiers, each a public const string that holds GUID text, gathered in one
 * static class with a nested KPI class. Callers refer to a permission by its member name and
 * receive its string value. Because every member is const, the compiler copies each literal into
 * every assembly that uses it. A changed value therefore reaches a referencing assembly only after
 * that assembly is rebuilt.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// All values are uppercase, hyphenated GUID text without braces. An ordinal string comparison
    /// against a lowercase or braced form of the same GUID will not match.
    /// </summary>
    public static class DORSANEXPermission
    {
        public const string DorsanexServerManage = "F19A1ECC-F4EF-49B5-8119-278CD62A3393";
        public const string ActAsGateway = "D0D81B8E-FCEF-4187-9392-E75442A7C42B";
        public const string ActAsMicroservice = "7251501F-4050-4E82-845A-080A550369CA";
        public const string AdjustJobs = "AA6BA3E8-AC60-4999-B16A-0F480775AADF";
        /// <summary>
        /// This is a separate constant from UploadPrograms below, and nothing in this class links
        /// the two.
        /// </summary>
        public const string UploadProgramsFromOperatorWS = "9C1A5F45-A350-4B5E-8F8E-15597C5C4E86";
        public const string ManageAnalytics = "3D6745A6-F3CD-430A-B970-FB5543799F60";
        public const string ManageClearDatabase = "EF5B88D5-FFBD-46A0-BBCD-CC7C427CE4D1";
        public const string ManageControlPrograms = "AA8B83E9-623D-4BAF-ADE9-6BFAFF70EECF";
        public const string ManageDashboards = "FBF54796-2AE9-4CA1-9F61-8E7FFFA276D0";
        public const string ManageDowntimes = "FFDBA228-DAA8-4E3F-8922-20EECBC53C3C";
        public const string ManageDrivers = "BB0A1D6C-AD83-452A-8D55-13283F6477F0";
        /// <summary>
        /// ManageEnterpriseStructure and ViewEnterpriseStructure are distinct values. Nothing here
        /// makes one imply the other.
        /// </summary>
        public const string ManageEnterpriseStructure = "1583CACC-4B1C-4B5C-B091-064EAB2CD160";
        public const string ManageExtraFields = "3D93E957-F63C-4758-B9F3-5B87F7316B27";
        public const string ManageGlobalDashboards = "A5096B19-1BB8-470C-8410-98B617675092";
        public const string ManageGlobalGridProfiles = "DDB4F413-7F38-4BDB-969E-E227720C0071";
        public const string ManageJournals = "D274ED06-0B19-45C7-B64C-31397BCC20CD";
        public const string ManageMicroservices = "5A54CA69-0B1D-4267-A81F-26F5E06870A4";
        public const string ManageMonitoring = "0B50EF64-2B60-45D7-9F3E-EBCCCF2BBE42";
        public const string ManagePlanning = "B5BA136E-4E92-4B46-B65B-823FD5067C3D";
        public const string ManageProfileWorkCenterAndDepartments = "755C530F-F418-4950-8910-E5D29DF5B861";
        public const string ManageReferenceBooks = "783CD02F-A279-422F-9E2A-324150250C55";
        public const string ManageReports = "E2484798-9618-4D0D-BD3B-6FD660D24DF4";
        public const string ManageSchedule = "3066CD38-76C6-4185-9808-C19F42954E02";
        public const string ManageSettings = "2A2C672E-285E-43E6-A1F3-9EDFDDAE69F1";
        public const string ManageSignals = "C02DC6FF-5469-43E1-8DA3-BD22FC9A6013";
        public const string ManageStatistics = "E49ACA35-95BD-42FB-A085-7E9C391EB9F5";
        public const string ManageSystemProfileWorkCenterAndDepartments = "E059E3B4-66CA-4E9D-B110-11D7EAEBD608";
        public const string ManageTechnology = "9375F292-0FD2-4A15-BE82-E0FD089D9870";
        public const string ManageVibration = "4DDC9B94-3520-4FF7-9963-614A46390E32";
        public const string ManageVncSettings = "B853B8C6-C0AD-4A65-BF31-111A0EEB93E9";
        public const string ManageWorkCenterCustomData = "AE32028A-C91D-40C0-B489-4F375901A8C7";
        public const string ManageWorkCenterGroups = "FA0DBAB1-7323-4218-A380-DE37BD364DC2";
        /// <summary>
        /// ReadProgramText has its own value, apart from ManageControlPrograms.
        /// </summary>
        public const string ReadProgramText = "55D439FF-F5EE-45F8-9B05-22C7A7DB596B";
        public const string UploadPrograms = "F1847AA2-5D9F-4ACD-BCD7-C75B6A52BC63";
        public const string ViewEnterpriseStructure = "000F43D7-28EA-4EF4-8069-5E38BB9FE41A";
        public const string WriteToDriver = "F242EEA5-6B12-493E-8F57-490252C9930E";
        public const string ManageTool = "F91077AC-F433-479F-9DDE-34254300F826";
        public const string ManageToolSettings = "BAC9A02F-B717-43F5-AFB2-6949064B12C6";

        /// <summary>
        /// KPI permissions are nested, so they are referenced as DORSANEXPermission.KPI.*.
        /// </summary>
        public static class KPI
        {
            /// <summary>
            /// ManageKPI and ViewKPI are independent constants, reached through the nested class as
            /// DORSANEXPermission.KPI.ManageKPI and DORSANEXPermission.KPI.ViewKPI.
            /// </summary>
            public const string ManageKPI = "08871044-F6F3-4BF7-AF85-EB02DA2D76BA";
            public const string ViewKPI = "FE8E0B7E-A73A-4AE9-B3B8-09C2A8D3C825";
        }
    }
}
