/*
 * Holds an item's identifier with a required name string id and an optional description string id,
 * from which LinkReferences fills Name and Description. Unlike most records, its setters are
 * public.
 */
namespace DORSANEX.StepFile.Parser
{
    [EntityInfo(Name = "ITEM")]
    public class ITEM : Entity
    {
        #region Attributes

        public int? DescriptionId { get; set; }

        public string Identifier { get; set; }

        public int NameId { get; set; }

        #endregion

        #region Linked Entities

        public MULTI_LANGUAGE_STRING Description { get; set; }
        public MULTI_LANGUAGE_STRING Name { get; set; }

        #endregion

        public ITEM(int? descriptionId, string identifier, int nameId)
        {
            DescriptionId = descriptionId;
            Identifier = identifier;
            NameId = nameId;
        }
    }
}
