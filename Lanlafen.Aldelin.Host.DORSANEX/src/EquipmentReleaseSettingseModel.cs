/*
 * Release settings of one equipment item: the counting type, the actual and normative discreteness
 * and the quality mark, with both enum types taken from the host contracts.
 */
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class EquipmentReleaseSettingseModel
    {
        public long Id { get; set; }

        public string Name { get; set; }

        public ReleaseCountingType ReleaseCountingType { get; set; }

        public int ReleaseDiscreteness { get; set; }

        public decimal NormativeReleaseDiscreteness { get; set; }

        public ReleaseQualityMark ReleaseQualityMark { get; set; }
    }
}
