/*
 * Holds the fields of an ITEM_INSTANCE entity. The definition and the description are stored as
 * ids, and their object references start out null.
 */
namespace DORSANEX.StepFile.Parser
{
    [EntityInfo(Name = "ITEM_INSTANCE")]
    public class ITEM_INSTANCE : Entity
    {
        public int DefinitionId { get; protected set; }

        public int DescriptionId { get; protected set; }

        public string Identifier { get; protected set; }

        /// <summary>
        /// Neither constructor fills this or Description; only the ids are set.
        /// </summary>
        public ITEM_DEFINITION Definition { get; protected set; }
        public MULTI_LANGUAGE_STRING Description { get; protected set; }

        public ITEM_INSTANCE(int definitionId, int descriptionId, string identifier)
        {
            this.DefinitionId = definitionId;
            this.DescriptionId = descriptionId;
            this.Identifier = identifier;
        }

        /// <summary>
        /// Leaves both ids at 0 and Identifier null.
        /// </summary>
        public ITEM_INSTANCE() { }
    }
}
