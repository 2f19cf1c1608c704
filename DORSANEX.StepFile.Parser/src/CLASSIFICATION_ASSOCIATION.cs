/*
 * Records which classification is associated with which element by id, with an optional definition
 * flag and a role string. LinkReferences fills nothing here, because every property is an int,
 * bool? or string, and those are excluded from linking.
 */
namespace DORSANEX.StepFile.Parser
{
    [EntityInfo(Name = "CLASSIFICATION_ASSOCIATION")]
    public class CLASSIFICATION_ASSOCIATION : Entity
    {
        public int AssociatedClassificationId { get; protected set; }

        public int ClassifiedElementId { get; protected set; }

        public bool? Definition { get; protected set; }

        public string Role { get; protected set; }

        public CLASSIFICATION_ASSOCIATION(int associatedClassificationId, int classifiedElementId, bool? definition, string role)
        {
            AssociatedClassificationId = associatedClassificationId;
            ClassifiedElementId = classifiedElementId;
            Definition = definition;
            Role = role;
        }
    }
}
