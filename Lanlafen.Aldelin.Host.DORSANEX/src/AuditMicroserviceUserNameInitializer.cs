/*
 * On module initialization, queries users from the injected user store, passing false to
 * GetUsersQuery. It renames the one whose DisplayName is "UserActionsLog" to "Audit", and when
 * none matches, nothing changes.
 */
using System.Linq;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [DataInitializer("AuditMicroserviceUserName")]
    public class AuditMicroserviceUserNameInitializer : IDataInitializer
    {
        private readonly IUserStore securityService;

        public void OnInitialize()
        {
            // SingleOrDefault throws if two or more users share that display name, which stops
            // this initializer.
            var user = securityService.GetUsersQuery<User>(false).SingleOrDefault(t => t.DisplayName == "UserActionsLog");
            if (user != null)
            {
                user.DisplayName = "Audit";
            }
        }

        public void OnStart()
        {
            
        }

        public AuditMicroserviceUserNameInitializer(IUserStore securityService)
        {
            this.securityService = securityService;
        }
    }
}
