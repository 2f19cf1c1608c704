/*
 * Back-fills every DataInputItem. It builds a lookup of users keyed by Id from the user store,
 * with true passed to GetUsersQuery, sets each item's Operator to the user whose Id equals its
 * CreatedBy, and copies CreatedOn into Timestamp.
 */
using System.Linq;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [DataInitializer("DataInputItem-2eef9d4f0a30")]
    public class DataInputItemInitializer : IDataInitializer
    {
        private readonly IUserStore securityService;

        private void InitializeData()
        {
            var operatorUsers = 
                    securityService
                        .GetUsersQuery<User>(true)
                        .ToDictionary(t => t.Id, user => user);

            foreach (var item in Query.All<DataInputItem>())
            {
                // When an item's creator is missing from the lookup, Operator becomes null instead
                // of throwing. ToDictionary above would throw on a repeated user Id.
                item.Operator = operatorUsers.TryGetValue(item.CreatedBy, out var operatorUser) ? operatorUser : null;
                item.Timestamp = item.CreatedOn;
            }
        }

        public void OnInitialize()
        {
            InitializeData();
        }

        public void OnStart()
        {
            
        }

        public DataInputItemInitializer(IUserStore securityService)
        {
            this.securityService = securityService;
        }
    }
}
