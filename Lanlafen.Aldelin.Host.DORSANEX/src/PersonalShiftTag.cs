/*
 * Provides a KPI value source that reports, over a time window, which employee's personal shift
 * covers a piece of equipment. Each shift becomes an interval whose value is the employee's id.
 * GetTagNames turns those ids into user tags, with the translated outOfPersonalShift label as the
 * fallback.
 */
using DORSANEX.Core.Localization;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[KpiBasicValueSource(Order = 050)]
public class PersonalShiftTag : KpiBasicValueSource
{
    private readonly ILocalizationService<LocalizationResources> localizer;
    private readonly UsersAsTargsProvider usersAsTargsProvider;

    public IEnumerable<KpiTagInfo> GetTagNames(long[] ids)
    {
        return usersAsTargsProvider.GetUsersAsTags(ids).WithDefault(ids, localizer.Translate(LocalizationResources.outOfPersonalShift));
    }

    public PersonalShiftTag(ILocalizationService<LocalizationResources> localizer, UsersAsTargsProvider usersAsTargsProvider)
        : base("personalShiftTag")
    {
        this.localizer = localizer;
        this.usersAsTargsProvider = usersAsTargsProvider;
    }

    /// <summary>
    /// A shift is kept if it starts at or before end and is either open-ended or ends after start.
    /// The shifts are filtered by Equipment.Id against workCenterId and ordered by start. They are
    /// then clipped with Cut, and uncovered time between start and end is filled with NaN.
    /// </summary>
    public override Interval<double>[] GetValue(long workCenterId, DateTimeOffset start, DateTimeOffset end)
    {
        return Query.All<PersonalShift>()
            .Where(s => s.Equipment.Id == workCenterId)
            .Where(s => s.Start <= end)
            .Where(s => s.End == null || start < s.End.GetValueOrDefault())
            .OrderBy(s => s.Start)
            .Select(s => new Interval<double>(s.Start, s.End, (double)s.Employee.Id))
            .Cut(start, end)
            .FillNa(double.NaN, start, end)
            .ToArray();
    }
}
