
/*
 * Adds a grey tag with id 0 and the given name when the requested ids include 0; otherwise the
 * tags pass through unchanged.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

static class KpiTagInfoEumerableExtensions
{
    public static IEnumerable<KpiTagInfo> WithDefault(this IEnumerable<KpiTagInfo> kpiTagInfos, long[] ids, string defaultName)
    {
        return kpiTagInfos
            .Concat( ids.Contains(0) 
                ? [ new KpiTagInfo(0, defaultName, "#A0A0A0") ]
                : []
            );
    }
}
