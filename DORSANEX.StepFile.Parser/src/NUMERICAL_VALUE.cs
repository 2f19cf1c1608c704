/*
 * Extends VALUE_WITH_UNIT with a value component string. The first three arguments are passed on
 * to the base constructor.
 */
namespace DORSANEX.StepFile.Parser
{
    [EntityInfo(Name = "NUMERICAL_VALUE")]
    public class NUMERICAL_VALUE : VALUE_WITH_UNIT
    {
        public string ValueComponent { get; protected set; }

        public NUMERICAL_VALUE(string valueName, string dignificantDigits, int? unitComponentId, string valueComponent) : base(valueName, dignificantDigits, unitComponentId)
        {
            ValueComponent = valueComponent;
        }
    }
}
