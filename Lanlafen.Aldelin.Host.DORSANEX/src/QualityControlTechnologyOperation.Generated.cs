/*
 * A technology operation for quality control. It adds no fields of its own. The constructor passes
 * name and stage to the base, sets Type to QualityControl, and calls Initialize. A failure is
 * reported through InitializationError and rethrown.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using Lanlafen.Orm;
    using Lanlafen.Orm.Weaving;
    using Lanlafen.Orm.Validation;
    using Lanlafen.Orm.Model;
    using Lanlafen.Aldelin.Host.Base;
    using Lanlafen.DORSANEX.Host.Contracts;

    [EntityTypeAttribute()]
    [TitleAttribute("title_qualityControlTechnologyOperation")]
    public partial class QualityControlTechnologyOperation : TechnologyOperation
    {
        
        // Constructors
        
        public QualityControlTechnologyOperation(string name, TechnologyStage stage) : 
                base(name, stage)
        {
            try {
                // The Type is fixed before Initialize runs.
                this.Type = TechnologyOperationType.QualityControl;
                this.Initialize(typeof(QualityControlTechnologyOperation));
            }
            catch (System.Exception exception) {
                this.InitializationError(typeof(QualityControlTechnologyOperation), exception);
                throw;
            }
        }
    }
}
