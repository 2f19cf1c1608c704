/*
 * Display models for a technology component: TechnologyComponentViewModel carries the id, quantity
 * and supply method, and nests a ComponentModel with the product's id, code and name.
 */
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.Technologies.Component
{
    // Модель компонентов вывод
    public class TechnologyComponentViewModel
    {
        public long Id { get; set; }
        public ComponentModel Component { get; set; }       
        // Расход компонента
        public decimal Quantity { get; set; }
        //Способ поставки
        public ComponentSupplyingType SupplyingType { get; set; }

    }


    public class ComponentModel
    {
        public long ProductId  { get; set; }
        public string ProductCode { get; set; }
        public string ProductName  { get; set; }
    }


}
