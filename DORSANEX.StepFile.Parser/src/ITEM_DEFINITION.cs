/*
 * Holds the fields of an ITEM_DEFINITION entity. The referenced version is kept as a numeric id,
 * next to an ItemVersion slot that the constructor leaves null.
 */
namespace DORSANEX.StepFile.Parser
{
    [EntityInfo(Name = "ITEM_DEFINITION")]
    public class ITEM_DEFINITION : Entity
    {
        public int ItemVersionId { get; set; }

        /// <summary>
        /// Kept as untyped objects; it is not cast to int as id lists are in other entities.
        /// </summary>
        public object[] Additional_context { get; set; }

        public string Identifier { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Not set by the constructor; stays null until assigned.
        /// </summary>
        public ITEM_VERSION ItemVersion { get; set; }
        
        public ITEM_DEFINITION(int itemVersionId, object[] additional_context, string identifier, string name)
        {
            this.ItemVersionId = itemVersionId;
            this.Additional_context = additional_context;
            this.Identifier = identifier;
            this.Name = name;
        }
    }
}
