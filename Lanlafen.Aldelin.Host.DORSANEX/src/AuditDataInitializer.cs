/*
 * On module initialization, finds the first microservice settings record whose Name is "Audit" and
 * writes "Audit" into both its Name and DisplayName. When no record matches, nothing changes, and
 * OnStart does nothing.
 */
using System.Linq;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [DataInitializer("Audit")]
    public class AuditDataInitializer : IDataInitializer
    {
        public void OnInitialize()
        {
            var auditMicroservice = Query.All<MicroserviceSettings>().FirstOrDefault(x => x.Name == "Audit");
            if (auditMicroservice != null)
            {
                auditMicroservice.Name = "Audit";
                auditMicroservice.DisplayName = "Audit";
            }
        }

        public void OnStart()
        {

        }
    }
}
