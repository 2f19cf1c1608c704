/*
 * Provides a KPI value source that reports, over a time window, which foreman's shift covers a
 * work center. Each foreman shift becomes an interval whose value is the foreman's id. GetTagNames
 * turns those ids back into user tags, with a translated fallback label.
 */
using DORSANEX.Core.Localization;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[KpiBasicValueSource(Order = 060)]
public class ForemanShiftTag : KpiBasicValueSource
{
    private readonly ILocalizationService<LocalizationResources> localizer;
    private readonly UsersAsTargsProvider usersAsTargsProvider;

    public IEnumerable<KpiTagInfo> GetTagNames(long[] ids)
    {
        // Ids that have no user tag get the translated outOfForemanShift label through
        // WithDefault.
        return usersAsTargsProvider.GetUsersAsTags(ids).WithDefault(ids, localizer.Translate(LocalizationResources.outOfForemanShift));
    }

    public ForemanShiftTag(ILocalizationService<LocalizationResources> localizer, UsersAsTargsProvider usersAsTargsProvider)
        : base("foremanShiftTag")
    {
        this.localizer = localizer;
        this.usersAsTargsProvider = usersAsTargsProvider;
    }

    /// <summary>
    /// A shift is kept if it starts at or before end and is either open-ended (End null) or ends
    /// after start. For example, for a window from 08:00 to 12:00, a shift from 06:00 to 08:00 is
    /// dropped, while one from 06:00 to 09:00 is kept. The value is the foreman id as a double. The
    /// intervals are then clipped with Cut, and gaps between start and end are filled with NaN.
    /// </summary>
    public override Interval<double>[] GetValue(long workCenterId, DateTimeOffset start, DateTimeOffset end)
    {
        return Query.All<ForemanShift>()
            .Where(r => r.WorkCenter.Id == workCenterId)
            .Where(r => r.Start <= end)
            .Where(r => r.End == null || start < r.End.GetValueOrDefault())
            .OrderBy(s => s.Start)
            .Select(r => new Interval<double>(r.Start, r.End, (double)r.Foreman.Id))
            .Cut(start, end)
            .FillNa(double.NaN, start, end)
            .ToArray();
    }
}
