/*
 * Editable fields of a technology component: its id, operation id, component product id, the
 * quantity consumed and the supply method.
 */
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.Technologies.Component
{
    // Модель для изменения
    public class TechnologyComponentEditModel
    {
        public long Id { get; set; }
        public long OperationId { get; set; }
        public long ComponentProductId { get; set; }      
        // Расход компонента
        public decimal Quantity { get; set; }
        //Способ поставки
        public ComponentSupplyingType SupplyingType { get; set; } 

    }
}
