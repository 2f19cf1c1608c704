/*
 * Extends PROPERTY_VALUE with the id of a multi-language string. The value name goes to the base
 * class.
 */
namespace DORSANEX.StepFile.Parser
{
    [EntityInfo(Name = "STRING_VALUE")]
    public class STRING_VALUE : PROPERTY_VALUE
    {
        public int ValueSpecificationStringId { get; protected set; }

        /// <summary>
        /// Null after construction; only the id is set.
        /// </summary>
        public MULTI_LANGUAGE_STRING ValueSpecificationString { get; protected set; }

        public STRING_VALUE(string valueName, int valueSpecificationStringId) : base(valueName)
        {
            ValueSpecificationStringId = valueSpecificationStringId;
        }
    }
}
