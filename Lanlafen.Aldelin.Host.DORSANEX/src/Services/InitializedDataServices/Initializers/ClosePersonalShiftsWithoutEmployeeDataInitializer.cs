/*
 * At initialization, closes every PersonalShift that has no Employee in one bulk update, setting
 * ClosedBy to the system user and End to the current time. OnStart does nothing.
 */
using Lanlafen.Orm;
using Lanlafen.Orm.BulkOperations;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.DORSANEX.PredefinedData;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX.Services.InitializedDataServices.Initializers;

[DataInitializer("ClosePersonalShiftsWithoutEmployee")]
public class ClosePersonalShiftsWithoutEmployeeDataInitializer(IUserStore securityService) : IDataInitializer
{
    public void OnInitialize()
    {
        var systemUser = securityService.GetUserBySid<User>(User.SystemUser, false);

        // Captured once, so every updated shift receives the same End timestamp.
        var now = DateTimeOffset.Now;
        Query
            .All<PersonalShift>()
            .Where(x => x.Employee == null)
            .Set(x => x.ClosedBy, x => systemUser)
            .Set(x => x.End, x => now)
            .Update();
    }
    
    public void OnStart()
    {
    }
}
