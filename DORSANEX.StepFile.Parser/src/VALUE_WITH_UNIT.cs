/*
 * Extends PROPERTY_VALUE with a significant-digits string and an optional unit id. NUMERICAL_VALUE
 * builds on it.
 */
namespace DORSANEX.StepFile.Parser
{
    [EntityInfo(Name = "VALUE_WITH_UNIT")]
    public class VALUE_WITH_UNIT : PROPERTY_VALUE
    {
        public string SignificantDigits { get; protected set; }

        public int? UnitComponentId { get; protected set; }

        public UNIT UnitComponent { get; protected set; }

        /// <summary>
        /// The parameter named unitComponent carries an id and goes into UnitComponentId;
        /// UnitComponent itself stays null.
        /// </summary>
        public VALUE_WITH_UNIT(string valueName, string significantDigits, int? unitComponent) : base(valueName)
        {
            SignificantDigits = significantDigits;
            UnitComponentId = unitComponent;
        }
    }
}
