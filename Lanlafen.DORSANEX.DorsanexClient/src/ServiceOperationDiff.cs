/*
 * Records one operation that is extra, missing or changed within a service matched by name on both
 * sides.
 */
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.DorsanexClient
{
    public class ServiceOperationDiff : DiffBase
    {
        private readonly XmlServiceDescription service;
        private readonly XmlOperationDescription operation;

        public override string ToString()
        {
            // For service Orders and operation Get this gives [Orders].Get.
            return $"[{service.Name}].{operation.Name}";
        }

        public ServiceOperationDiff(DiffOperation diff, XmlServiceDescription service, XmlOperationDescription operation) : base(diff)
        {
            this.service = service;
            this.operation = operation;
        }
    }
}
