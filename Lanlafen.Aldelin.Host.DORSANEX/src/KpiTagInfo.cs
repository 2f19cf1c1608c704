/*
 * Carries a KPI tag's id, display name and optional color for serialization; Color can only be set
 * through the constructor and stays null when omitted.
 */
using System.Drawing;
using Newtonsoft.Json;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [JsonExcludeTypeInfo]
    public class KpiTagInfo
    {
        public KpiTagInfo(long id, string displayName, string color = null)
        {
            Id = id;
            DisplayName = displayName;
            Color = color;
        }

        public long Id {
            get; set; }
        public string DisplayName { get; set; }
        public string Color { get; }
    }
}
