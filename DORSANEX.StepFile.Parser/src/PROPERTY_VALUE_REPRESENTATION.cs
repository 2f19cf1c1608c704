/*
 * Holds a PROPERTY_VALUE_REPRESENTATION entity. It combines a property id, a property value id, an
 * optional global unit id, a qualifier and a value-determination string. The matching object
 * references start out null.
 */
namespace DORSANEX.StepFile.Parser
{
    [EntityInfo(Name = "PROPERTY_VALUE_REPRESENTATION")]
    public class PROPERTY_VALUE_REPRESENTATION : Entity
    {
        public int PropertyId { get; protected set; }

        /// <summary>
        /// Nullable, because no global unit may be given.
        /// </summary>
        public int? GlobalUnitId { get; protected set; }

        public string Qualifier { get; protected set; }

        public int PropertyValueId { get; protected set; }

        public string ValueDetermination { get; protected set; }

        public PROPERTY Property { get; protected set; }
        public UNIT GlobalUnit { get; protected set; }
        public PROPERTY_VALUE PropertyValue { get; protected set; }

        public PROPERTY_VALUE_REPRESENTATION(int propertyId, int? globalUnitId, string qualifier, int propertyValueId, string valueDetermination)
        {
            this.PropertyId = propertyId;
            this.GlobalUnitId = globalUnitId;
            this.Qualifier = qualifier;
            this.PropertyValueId = propertyValueId;
            this.ValueDetermination = valueDetermination;
        }
    }
}
