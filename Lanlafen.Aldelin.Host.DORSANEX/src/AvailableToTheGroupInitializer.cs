/*
 * Resets the security settings of every enterprise, site, department and piece of equipment
 * through the enterprise security service, giving each kind a fixed combination of inheritance and
 * availability with no groups. Enterprises and equipment become available to all without
 * inheriting; sites and departments inherit and are not available to all. OnStart is empty, so the
 * reset happens only on first initialization.
 */
using DORSANEX.Core.DependencyInjection;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[DataInitializer("AvailableToTheGroup")]
public class AvailableToTheGroupInitializer : IDataInitializer
{
    #region Fields
    private readonly IInScopeExecutor<IEnterpriseSecurityService> enterpriseSecurityServiceExecutor;
    #endregion

    #region Private methods
    private void UpdateSecuritySettings(long[] entityIds, bool inherit, bool availableToAll, long[] groupIds)
    {
        // Each call opens one executor scope and sends one Update per id inside it; an empty id
        // array runs the scope with no updates.
        enterpriseSecurityServiceExecutor.Execute(service =>
        {
            foreach (var entityId in entityIds)
            {
                service.Update(new()
                {
                    Id = entityId,
                    Inherit = inherit,
                    AvailableToAll = availableToAll,
                    GroupIds = groupIds,
                });
            }
        });
    }
    #endregion

    #region IDataInitializer implementation
    public void OnInitialize()
    {
        // Ids are materialized with ToArray before the update call, so each query completes before
        // any settings change.
        var enterpriseIds = Query.All<Enterprise>().Select(enterprise => enterprise.Id).ToArray();
        UpdateSecuritySettings(enterpriseIds, inherit: false, availableToAll: true, groupIds: []);

        var siteIds = Query.All<Site>().Select(site => site.Id).ToArray();
        UpdateSecuritySettings(siteIds, inherit: true, availableToAll: false, groupIds: []);

        var departmentIds = Query.All<DORSANEXDepartment>().Select(department => department.Id).ToArray();
        UpdateSecuritySettings(departmentIds, inherit: true, availableToAll: false, groupIds: []);

        var workCenterIds = Query.All<Equipment>().Select(workCenter => workCenter.Id).ToArray();
        UpdateSecuritySettings(workCenterIds, inherit: false, availableToAll: true, groupIds: []);
    }

    public void OnStart()
    {
    }
    #endregion

    public AvailableToTheGroupInitializer(IInScopeExecutor<IEnterpriseSecurityService> enterpriseSecurityServiceExecutor)
    {
        this.enterpriseSecurityServiceExecutor = enterpriseSecurityServiceExecutor;
    }
}
