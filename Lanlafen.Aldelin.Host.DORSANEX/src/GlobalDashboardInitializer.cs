/*
 * On module initialization, sets AvailableToAll to true on every dashboard flagged IsGlobal.
 * ToArray loads the list before the loop starts changing the entities.
 */
using System.Linq;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [DataInitializer("GlobalDashboardInitial")]
    public class GlobalDashboardInitializer : IDataInitializer
    {
        public void OnInitialize()
        {
            foreach (var d in Query.All<Dashboard>().Where(d => d.IsGlobal).ToArray())
            {
                d.AvailableToAll = true;
            }
        }

        public void OnStart()
        {
        }
    }
}
