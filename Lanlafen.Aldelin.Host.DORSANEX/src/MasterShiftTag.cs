/*
 * A KPI value source whose intervals hold the id of the master registered on a work centre over
 * time. Tag names are resolved by treating those ids as user ids.
 */
using System;
using System.Linq;
using DORSANEX.Core.Localization;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [KpiBasicValueSource(Order = 60)]
  public class MasterShiftTag : KpiBasicValueSource, IKpiTagSource
  {
    private readonly ILocalizationService<KpiResources> localizer;
    private readonly UsersAsTargsProvider usersAsTargsProvider;

    public System.Collections.Generic.IEnumerable<KpiTagInfo> GetTagNames(long[] ids)
    {
      return usersAsTargsProvider.GetUsersAsTags(ids).WithDefault(ids, localizer.Translate("OutOfMasterShift"));
    }

    public override Interval<double>[] GetValue(long workCenterId, DateTimeOffset start, DateTimeOffset end)
    {
      var masterRegistrations =
        from r in Query.All<MasterRegistration>() where r.Equipment.Id == workCenterId && r.Start <= end && (!r.End.HasValue || start < r.End.Value) orderby r.Start
        select new Interval<double>(r.Start, r.End, r.Master.Id);
      return masterRegistrations.Cut(start, end).FillNa(double.NaN, start, end).ToArray();
    }

    public MasterShiftTag(ILocalizationService<KpiResources> localizer, UsersAsTargsProvider usersAsTargsProvider) : base("masterShiftTag")
    {
      this.localizer = localizer;
      this.usersAsTargsProvider = usersAsTargsProvider;
    }
  }
}
