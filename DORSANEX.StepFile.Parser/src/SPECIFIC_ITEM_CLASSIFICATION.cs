/*
 * Holds a SPECIFIC_ITEM_CLASSIFICATION entity. It keeps a classification name, a description, and
 * the ids of the classified items.
 */
using System.Linq;

namespace DORSANEX.StepFile.Parser
{
    [EntityInfo(Name = "SPECIFIC_ITEM_CLASSIFICATION")]
    public class SPECIFIC_ITEM_CLASSIFICATION : Entity
    {
        public int[] ItemIds { get; set; }

        public string Classification_name { get; set; }

        public string Description { get; set; }

        public ITEM[] Items { get; set; }

        public SPECIFIC_ITEM_CLASSIFICATION(object[] itemIds, string classification_name, string description)
        {
            // Each element must be a boxed int or the cast throws.
            this.ItemIds = itemIds.Select(x => (int)x).ToArray();
            this.Classification_name = classification_name;
            this.Description = description;
        }
    }
}
