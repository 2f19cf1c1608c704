/*
 * An input field whose values come from equipment indicators. It is built through the base
 * constructor, which assigns the owning operation, then calls Initialize for this type, and
 * rethrows after InitializationError. It adds a set of indicator links and an Editable flag. This
 * subclass uses the plain EntitySet type rather than DORSANEXEntitySet.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using Lanlafen.Orm;
    using Lanlafen.Orm.Weaving;
    using Lanlafen.Orm.Validation;
    using Lanlafen.Orm.Model;

    [EntityTypeAttribute()]
    public partial class TechnologyOperationInputFieldFromIndicator : TechnologyOperationInputField
    {
        
        // Constructors
        
        public TechnologyOperationInputFieldFromIndicator(DataInputTechnologyOperation dataInputTechnologyOperation) : 
                base(dataInputTechnologyOperation)
        {
            try {
                this.Initialize(typeof(TechnologyOperationInputFieldFromIndicator));
            }
            catch (System.Exception exception) {
                this.InitializationError(typeof(TechnologyOperationInputFieldFromIndicator), exception);
                throw;
            }
        }
        
        // Properties
        
        [Field()]
        [Association(PairTo="TechnologyOperationInputFieldFromIndicator", OnOwnerRemove=OnRemoveAction.Clear, OnTargetRemove=OnRemoveAction.Cascade)]
        public EntitySet<InputFieldEquipmentIndicator> EquipmentIndicators
        {
            // The inverse side of
            // InputFieldEquipmentIndicator.TechnologyOperationInputFieldFromIndicator. It is
            // marked Cascade on target removal and Clear on owner removal. Its setter is public.
            get
            {
                return this.GetFieldValue<EntitySet<InputFieldEquipmentIndicator>>("EquipmentIndicators");
            }
            set
            {
                this.SetFieldValue<EntitySet<InputFieldEquipmentIndicator>>("EquipmentIndicators", value);
            }
        }
        
        /// <summary>
        /// A plain stored flag. Nothing in this class reads it.
        /// </summary>
        [Field()]
        public bool Editable
        {
            get
            {
                return this.GetFieldValue<bool>("Editable");
            }
            set
            {
                this.SetFieldValue<bool>("Editable", value);
            }
        }
    }
}
