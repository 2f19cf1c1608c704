/*
 * A technology operation whose work is an NC program. The constructor hands name and stage to the
 * base operation, fixes Type to NCProgram, and then calls Initialize. A failure is reported
 * through InitializationError and rethrown. EquipmentPrograms holds the equipment-to-program
 * links. The partial SetStage elsewhere in this class removes them all, because they were
 * validated against the old stage.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using Lanlafen.Orm;
    using Lanlafen.Orm.Weaving;
    using Lanlafen.Orm.Validation;
    using Lanlafen.Orm.Model;
    using Lanlafen.Aldelin.Host.Base;
    using Lanlafen.DORSANEX.Host.Contracts;

    [TitleAttribute("title_ncProgramTechnologyOperation")]
    [EntityTypeAttribute()]
    public sealed partial class NCProgramTechnologyOperation : TechnologyOperation
    {
        
        // Constructors
        
        public NCProgramTechnologyOperation(string name, TechnologyStage stage) : 
                base(name, stage)
        {
            try {
                // Set here so that every instance of this class reports the NCProgram type
                // whatever the base constructor chose.
                this.Type = TechnologyOperationType.NCProgram;
                this.Initialize(typeof(NCProgramTechnologyOperation));
            }
            catch (System.Exception exception) {
                this.InitializationError(typeof(NCProgramTechnologyOperation), exception);
                throw;
            }
        }
        
        // Properties
        
        [Field]
        [TitleAttribute("title_equipmentPrograms")]
        [Association(OnOwnerRemove=OnRemoveAction.Clear, OnTargetRemove=OnRemoveAction.Cascade, PairTo="Operation")]
        public DORSANEXEntitySet<NCProgramEquipmentTechnologyOperationAssociation> EquipmentPrograms
        {
            get
            {
                // This is the inverse side of each association's Operation field. It is marked
                // Cascade on target removal and Clear on owner removal, and it is only read, never
                // replaced, by the code in this class.
                return this.GetFieldValue<DORSANEXEntitySet<NCProgramEquipmentTechnologyOperationAssociation>>("EquipmentPrograms");
            }
            private set
            {
                this.SetFieldValue<DORSANEXEntitySet<NCProgramEquipmentTechnologyOperationAssociation>>("EquipmentPrograms", value);
            }
        }
    }
}
