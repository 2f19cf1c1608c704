/*
 * A technology operation that carries free text. The constructor passes name and stage to the
 * base. It then picks the type from the Order the base has set, calls Initialize, and rethrows
 * after InitializationError on failure. The Text field holds the content.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using Lanlafen.Orm;
    using Lanlafen.Orm.Weaving;
    using Lanlafen.Orm.Validation;
    using Lanlafen.Orm.Model;
    using Lanlafen.Aldelin.Host.Base;
    using Lanlafen.DORSANEX.Host.Contracts;

    [TitleAttribute("title_textTechnologyOperation")]
    [EntityTypeAttribute()]
    public partial class TextTechnologyOperation : TechnologyOperation
    {
        
        // Constructors
        
        public TextTechnologyOperation(string name, TechnologyStage stage) : 
                base(name, stage)
        {
            try {
                // Order is read after the base constructor has run. An operation at Order 0
                // becomes VersionDescription; one at Order 3, for example, becomes Text.
                this.Type = this.Order == 0 ? TechnologyOperationType.VersionDescription : TechnologyOperationType.Text;
                this.Initialize(typeof(TextTechnologyOperation));
            }
            catch (System.Exception exception) {
                this.InitializationError(typeof(TextTechnologyOperation), exception);
                throw;
            }
        }
        
        // Properties
        
        [Field()]
        [TitleAttribute("title_text")]
        public string Text
        {
            get
            {
                return this.GetFieldValue<string>("Text");
            }
            set
            {
                this.SetFieldValue<string>("Text", value);
            }
        }
    }
}
