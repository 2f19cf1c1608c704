/*
 * Caches availability settings per work center id through the work center context service. It
 * clears them for one work center or for a whole branch of enterprise, sites, departments and
 * equipment.
 */
using System;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.WorkCenterContext
{
    public static class AvailabilitySettingsExtension
    {
        public static AvailabilitySettings GetOrAddAvailabilitySettings(this IWorkCenterContextService service, long workCenterId, Func<AvailabilitySettings> factory) => service.GetOrAddProp(workCenterId, factory);

        public static void InvalidateAvailabilitySettings(this IWorkCenterContextService service, long workCenterId) => service.InvalidateProp<AvailabilitySettings>(workCenterId);

        /// <summary>
        /// The equipment's Id serves as the work center id.
        /// </summary>
        public static void InvalidateAvailabilitySettings(this IWorkCenterContextService service, Equipment equipment) => InvalidateAvailabilitySettings(service, equipment.Id);

        /// <summary>
        /// Recurses into nested departments and clears each equipment's entry; the department's own
        /// id is not invalidated here.
        /// </summary>
        public static void InvalidateAvailabilitySettings(this IWorkCenterContextService service, DORSANEXDepartment department)
        {
            foreach (var dep in department.Departments)
                InvalidateAvailabilitySettings(service, dep);
            foreach (var e in department.Equipments)
                InvalidateAvailabilitySettings(service, e);
        }

        public static void InvalidateAvailabilitySettings(this IWorkCenterContextService service, Site site)
        {
            foreach (var dep in site.Departments)
                InvalidateAvailabilitySettings(service, dep);
        }

        /// <summary>
        /// Example: an enterprise with two sites, each holding one department with three
        /// equipments, clears six entries.
        /// </summary>
        public static void InvalidateAvailabilitySettings(this IWorkCenterContextService service, Enterprise enterprise)
        {
            foreach (var site in enterprise.Sites)
                InvalidateAvailabilitySettings(service, site);
        }
    }
}
