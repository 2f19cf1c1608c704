/*
 * Holds a KPI value's display settings. EquipmentGroup starts as an empty string, while the other
 * strings start null.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class KpiValuePropertiesModel
    {
        public string Name { get; set; }
        public string Color { get; set; }
        public string Format { get; set; }
        public int Order { get; set; }
        public string Group { get; set; }
        public string EquipmentGroup { get; set; } = string.Empty;
    }
}
