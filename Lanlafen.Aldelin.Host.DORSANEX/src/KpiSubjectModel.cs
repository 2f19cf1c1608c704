/*
 * Identifies a KPI subject with value equality over Id, Name, Path and InventoryNumber, so equal
 * subjects collapse to one key in KpiValueModel.ValueForSubject.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class KpiSubjectModel : IEquatable<KpiSubjectModel>
    {
        public long Id { get; set; }
        public required string Name { get; set; }
        public required string Path { get; set; }
        public string? InventoryNumber { get; set; }
        public override bool Equals(object obj) => Equals(obj as KpiSubjectModel);
        public override int GetHashCode() => HashCode.Combine(Id, Name, Path, InventoryNumber);
        /// <summary>
        /// String comparison is ordinal, and a null InventoryNumber matches only another null.
        /// </summary>
        public bool Equals(KpiSubjectModel? other) =>
            other != null && other.Id == Id && other.Name == Name && other.Path == Path && other.InventoryNumber == InventoryNumber;
    }
}
