/*
 * Describes one KPI value source as listed by KpiSourceProvider.GetSources, which produces one
 * instance per registered source.
 */
using System.Diagnostics.CodeAnalysis;

using Lanlafen.DORSANEX.Host.Contracts;


namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [JsonExcludeTypeInfo]
    public class KpiSourceDescription
    {
        public string LocalizedName;
        public string ApiName;
        public string Description;
        public string SettingsMetadata;
        public bool IsDataTag;
        public bool IsHidden;
    }
}
