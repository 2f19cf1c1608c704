/*
 * Report settings for a browser path, downloading, screenshot dumps and a ping interval in
 * seconds.
 */
using System;

namespace DORSANEX.Kpi.Options
{
    public class ReportOptions
    {
        private string chromePathRaw;

        public string ChromePath
        {
            // Variables are expanded on every read, and null is returned as null because
            // ExpandEnvironmentVariables throws on null.
            get => chromePathRaw == null ? null : Environment.ExpandEnvironmentVariables(chromePathRaw);
            set => chromePathRaw = value;
        }

        public bool Download { get; set; }
        public bool DumpBrowserScreenshots { get; set; }
        public int AlivePingIntervalSeconds { get; set; } = 15;
    }
}
