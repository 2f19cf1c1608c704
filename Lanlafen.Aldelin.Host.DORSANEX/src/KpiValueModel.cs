/*
 * Carries one KPI value, its display properties and per-subject values keyed by subject equality.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class KpiValueModel
    {
        public KpiValuePropertiesModel Properties { get; set; }
        public double Value { get; set; }
        public Dictionary<KpiSubjectModel, double> ValueForSubject { get; set; } = [];
    }
}
