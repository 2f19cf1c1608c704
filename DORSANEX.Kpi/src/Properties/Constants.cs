/*
 * Fixed service identity values. FullServiceName is built from ServiceName, and ModuleGuid is
 * parsed again on every access.
 */
using System;

namespace DORSANEX.Kpi.Properties
{
    public static class Constants
    {
        public static string ServiceName => "KPI";

        public static string FullServiceName => $"DORSANEX {ServiceName}";

        public static Guid ModuleGuid => new Guid("E09DE653-C17A-422D-AF8F-7C637EE0EAE5");

        public static string ui => "ui";
    }
}
