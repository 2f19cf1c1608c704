/*
 * Holds an ITEM_VERSION entity. It keeps the associated item id, an optional description id and an
 * identifier, and has reference slots left null by the constructor.
 */
namespace DORSANEX.StepFile.Parser
{
    [EntityInfo(Name = "ITEM_VERSION")]
    public class ITEM_VERSION : Entity
    {
        public int AssociatedItemId { get; set; }

        /// <summary>
        /// Nullable, because the description may be absent.
        /// </summary>
        public int? DescriptionId { get; set; }

        public string Identifier { get; set; }

        public ITEM AssociatedItem { get; set; }
        public MULTI_LANGUAGE_STRING Description { get; set; }

        public ITEM_VERSION(int associatedItemId, int? descriptionId, string identifier)
        {
            this.AssociatedItemId = associatedItemId;
            this.DescriptionId = descriptionId;
            this.Identifier = identifier;
        }
    }
}
