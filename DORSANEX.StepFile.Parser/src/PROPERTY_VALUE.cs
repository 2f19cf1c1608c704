/*
 * Holds a PROPERTY_VALUE entity and serves as the base class for STRING_VALUE and VALUE_WITH_UNIT.
 */
namespace DORSANEX.StepFile.Parser
{
    [EntityInfo(Name = "PROPERTY_VALUE")]
    public class PROPERTY_VALUE : Entity
    {
        public string ValueName { get; protected set; }

        public PROPERTY_VALUE(string valueName)
        {
            this.ValueName = valueName;
        }
    }
}
