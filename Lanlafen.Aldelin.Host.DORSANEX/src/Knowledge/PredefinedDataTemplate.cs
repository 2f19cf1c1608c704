/*
 * Base for templates that seed predefined data: each subclass names its template type and does its
 * work in Execute, and can call EnsureEnterpriseIsBuilded to get an enterprise, its first site and
 * that site's first department.
 */
using DORSANEX.Core.Localization;
using DORSANEX.Core.Security;
using System.Linq;
using Lanlafen.Orm;
using Enterprise = Lanlafen.Aldelin.Host.DORSANEX.Enterprise;

namespace Lanlafen.Aldelin.Host.DORSANEX.Knowledge
{
    public abstract class PredefinedDataTemplate
    {
        protected Enterprise Enterprise;
        protected Site Site;
        protected DORSANEXDepartment Department;

        public abstract PredefinedTemplateType TemplateType { get; }

        public abstract void Execute(ServerManager serverManager);

        /// <summary>
        /// Each object is looked up by localized name within the one before and created when
        /// absent; once Enterprise is set, later calls return at once and keep the same objects.
        /// </summary>
        protected void EnsureEnterpriseIsBuilded(ILocalizationService<LocalizationResources> localizer)
        {
            if (Enterprise != null)
            {
                return;
            }
            var enterpriseName = localizer.Translate("primaryProduction");
            Enterprise = Query.All<Enterprise>().FirstOrDefault(e => e.Name == enterpriseName) ?? new Enterprise(enterpriseName);

            var siteName = localizer.Translate("productionSite") + " 1";
            Site = Query.All<Site>().FirstOrDefault(e => e.Name == siteName && e.Enterprise == Enterprise) ?? new Site(Enterprise, siteName);

            var department1Name = localizer.Translate("department") + " 1";
            Department = Query.All<DORSANEXDepartment>().FirstOrDefault(x => x.Name == department1Name && x.Site == Site) ?? new DORSANEXDepartment(Site, null, department1Name);
        }
    }
}
