/*
 * Records one property that is extra, missing or changed within a data description matched by name
 * on both sides.
 */
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.DorsanexClient
{
    public class DataPropertyDiff : DiffBase
    {
        private readonly XmlDataDescription data;
        private readonly XmlPropertyDescription property;

        public override string ToString()
        {
            // For data Order and property Id this gives [Order].Id.
            return $"[{data.Name}].{property.Name}";
        }

        public DataPropertyDiff(DiffOperation operation, XmlDataDescription data, XmlPropertyDescription property) : base(operation)
        {
            this.data = data;
            this.property = property;
        }
    }
}
