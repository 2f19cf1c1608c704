/*
 * Maps the ASSEMBLY_ASSOCIATION record onto ITEM_STRUCTURE_ASSOCIATION, passing placement, related
 * and relating ids straight to that base.
 */
namespace DORSANEX.StepFile.Parser
{
    [EntityInfo(Name = "ASSEMBLY_ASSOCIATION")]
    public class ASSEMBLY_ASSOCIATION : ITEM_STRUCTURE_ASSOCIATION
    {
        public ASSEMBLY_ASSOCIATION(int? placementId, int relatedId, int relatingId)
            : base(placementId, relatedId, relatingId) { }
    }
}
