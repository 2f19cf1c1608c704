/*
 * Carries Get's result: inheritance state, source unit name and marked reasons.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class AvailableReasonStoreDto
    {
        public bool UseParentReasons { get; set; }

        public string InheritedFromName { get; set; }

        public AvailableReasonDto[] Reasons { get; set; }
    }
}
