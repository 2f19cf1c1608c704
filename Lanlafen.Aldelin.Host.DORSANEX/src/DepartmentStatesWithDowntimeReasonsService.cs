/*
 * Builds a per-site utilization report by matching each department row from the equipment states
 * service to its parent site, grouping rows by site id and name, and ordering the sites by name. A
 * site's utilization is the share of its departments' summed duration spent in the requested
 * states. It is zero when that summed duration is not positive.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System;
using System.Linq;
using System.Threading;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.DORSANEX.Analitycs.EquipmentStatesWithReasonsReport;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class DepartmentStatesWithDowntimeReasonsService
    {
        private readonly EquipmentStatesWithDowntimeReasonsService equipmentStatesWithDowntimeReasonsService;
        private readonly ISiteService siteService;

        /// <summary>
        /// Returns one SiteData per distinct site id and name pair. The same state list is passed
        /// to the equipment service and also decides which durations count toward utilization.
        /// </summary>
        public virtual SiteData[] GetData(
            DepartmentEventFilter filter,
            ExtendedMachineStateType[] statesConsiderInUtilization,
            CancellationToken cancellationToken = default)
        {

            var deparmentEventsResult = equipmentStatesWithDowntimeReasonsService.GetData(
                filter, statesConsiderInUtilization, cancellationToken);

            var siteResult = deparmentEventsResult
                .Select(item => (Site: siteService.GetParentSite(item.DepartmentId), Department: item))
                .GroupBy(item => (item.Site.Id, item.Site.Name))
                .Select(group =>
                {
                    // Materialized once, so the same array is stored on the site and used to
                    // compute its utilization.
                    var groupedDepartmentData = group
                        .Select(d => d.Department)
                        .ToArray();
                    return new SiteData
                    {
                        SiteId = group.Key.Id,
                        SiteName = group.Key.Name,
                        DepartmentData = groupedDepartmentData,
                        Utilization = GetSiteUtilization(groupedDepartmentData, statesConsiderInUtilization),
                    };
                })
                .OrderBy(siteData => siteData.SiteName)
            .ToArray();

            return siteResult;
        }

        private static TimeSpan GetSiteTotalDuration(DepartmentData[] departmentData)
        {
            var totalDurationTimeSpan = departmentData.Sum(item => item.TotalDuration);
            return totalDurationTimeSpan;
        }

        /// <summary>
        /// For each department, adds the durations of every listed state, then sums those results
        /// across departments.
        /// </summary>
        private static TimeSpan GetSiteUtilizationDuration(
            DepartmentData[] departmentData,
            ExtendedMachineStateType[] statesConsiderInUtilization)
        {
            var siteUtilizationTimeSpan = departmentData
                .Sum(item => statesConsiderInUtilization
                            .Sum(state => item.StateDurations[state]));
            return siteUtilizationTimeSpan;
        }

        private static double GetSiteUtilization(DepartmentData[] departmentData,
            ExtendedMachineStateType[] statesConsiderInUtilization)
        {
            var totalDuration = GetSiteTotalDuration(departmentData);
            // Guards the division below, so a site whose total is zero or negative reports 0
            // instead of dividing by zero.
            if (totalDuration <= TimeSpan.Zero)
            {
                return 0;
            }

            var siteUtilizationTimeSpan = GetSiteUtilizationDuration(departmentData, statesConsiderInUtilization);
            // For example, 6 h in listed states over a 10 h total gives 0.6.
            return siteUtilizationTimeSpan.TotalMilliseconds / totalDuration.TotalMilliseconds;
        }

        public DepartmentStatesWithDowntimeReasonsService(
            EquipmentStatesWithDowntimeReasonsService equipmentStatesWithDowntimeReasonsService,
            ISiteService siteService)
        {
            this.equipmentStatesWithDowntimeReasonsService = equipmentStatesWithDowntimeReasonsService;
            this.siteService = siteService;
        }
    }
}
