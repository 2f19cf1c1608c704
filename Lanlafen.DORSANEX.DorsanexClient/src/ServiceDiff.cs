/*
 * Records a service description found on only one side of a comparison, identified in ToString by
 * the service name.
 */
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.DorsanexClient
{
    public class ServiceDiff : DiffBase
    {
        private readonly XmlServiceDescription service;

        public override string ToString()
        {
            return service.Name;
        }

        public ServiceDiff(DiffOperation diff, XmlServiceDescription service) : base(diff)
        {
            this.service = service;
        }
    }
}
