/*
 * Groups a product reference and a control program reference with the product count, equipment
 * with driver info, group ids, an optional product version id, and the file name and format.
 */
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class SimpleProductAndControlProgtamModel
    {
        public ReferenceBookRecordModel Product { get; set; }
        public ReferenceBookRecordModel ControlProgram { get; set; }

        public int NumberOfProducts { get; set; }
        public EquipmentDriverInfoModel[] Equipments { get; set; }

        public long[] GroupIds { get; set; }
        public long? ProductVersionId { get; set; }

        public string FileName { get; set; }
        public FileFormat FileFormat { get; set; }
    }
}
