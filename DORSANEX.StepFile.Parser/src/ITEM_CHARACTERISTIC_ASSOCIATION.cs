/*
 * Connects a characteristic to an item definition by their ids, with a relation type string. Both
 * ids are plain ints and no property is reference-typed, so LinkReferences never resolves them to
 * entities.
 */
namespace DORSANEX.StepFile.Parser
{
    [EntityInfo(Name = "ITEM_CHARACTERISTIC_ASSOCIATION")]
    public class ITEM_CHARACTERISTIC_ASSOCIATION : Entity
    {
        #region Attributes

        public int AssociatedCharacteristicId { get; protected set; }

        public int AssociatedItemDefinitionId { get; protected set; }

        public string RelationType { get; protected set; }

        #endregion

        public ITEM_CHARACTERISTIC_ASSOCIATION(int associatedCharacteristicId, int associatedItemDefinitionId, string relationType)
        {
            AssociatedCharacteristicId = associatedCharacteristicId;
            AssociatedItemDefinitionId = associatedItemDefinitionId;
            RelationType = relationType;
        }
    }
}
