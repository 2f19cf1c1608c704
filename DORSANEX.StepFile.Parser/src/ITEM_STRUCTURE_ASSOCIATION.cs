/*
 * Holds an ITEM_STRUCTURE_ASSOCIATION entity. It links a definition (relating) to an instance
 * (related), with an optional placement, all given as ids.
 */
namespace DORSANEX.StepFile.Parser
{
    [EntityInfo(Name = "ITEM_STRUCTURE_ASSOCIATION")]
    public class ITEM_STRUCTURE_ASSOCIATION : Entity
    {
        /// <summary>
        /// Null when no placement was given.
        /// </summary>
        public int? PlacementId { get; protected set; }

        public int RelatedId { get; protected set; }

        public int RelatingId { get; protected set; }

        /// <summary>
        /// These three references stay null after construction; only the ids are set.
        /// </summary>
        public GEOMETRIC_MODEL_RELATIONSHIP_WITH_TRANSFORMATION Placement { get; protected set; }
        public ITEM_INSTANCE Related { get; protected set; }
        public ITEM_DEFINITION Relating { get; protected set; }

        public ITEM_STRUCTURE_ASSOCIATION(int? placementId, int relatedId, int relatingId)
        {
            this.PlacementId = placementId;
            this.RelatedId = relatedId;
            this.RelatingId = relatingId;
        }
    }
}
