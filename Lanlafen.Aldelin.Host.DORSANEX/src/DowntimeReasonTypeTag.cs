/*
 * Supplies downtime intervals tagged by reason-type id and turns requested type ids back into
 * display names. The filter override accepts every downtime reason, and the mapper makes each one
 * an interval from its start to its end whose value is its reason type id. GetTagNames returns one
 * tag per matching type and adds a localized default when id 0 is requested.
 */
using DORSANEX.Adapter.Contracts;
using DORSANEX.Core.Localization;
using System.Linq.Expressions;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[KpiBasicValueSource(Order = 10)]
class DowntimeReasonTypeTag : DowntimeValueBase, IKpiTagSource
{
    private readonly IDowntimeReasonService downtimeReasonService;

    protected override Expression<Func<DowntimeReason, bool>> ReasonFilter => _ => true;

    private readonly ILocalizationService<LocalizationResources> localizer;

    public IEnumerable<KpiTagInfo> GetTagNames(long[] ids)
    {
        // Reasons are pulled into memory before filtering. Grouping by type id keeps one tag per
        // type, so three reasons of type 5 yield a single tag 5.
        return downtimeReasonService
            .Get()
            .AsEnumerable()
            .Where(d => d.Type.Id.In(ids))
            .GroupBy(d => d.Type.Id)
            .Select(d => d.First().Type)
            .AsEnumerable()
            .Select(t => new KpiTagInfo(t.Id, t.Name, null))
            .WithDefault(ids, localizer.Translate("outOfDowntime"));
    }   

    public DowntimeReasonTypeTag(IDowntimeReasonService downtimeReasonService, ILocalizationService<LocalizationResources> localizer) : base("downtimeReasonTypeTag")
    {   
        this.downtimeReasonService = downtimeReasonService;
        this.localizer = localizer;
    }

    protected override Expression<Func<DowntimeReason, Interval<double>>> DowntimeReasonToIntervalMapper
        => d => new Interval<double>(d.StartDate, d.EndDate, d.Reason.ReasonType.Id);
}
