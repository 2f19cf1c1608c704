/*
 * View models for production orders and work orders. Each carries a settable Id through
 * IIdContainer and IModelWithId. Members marked required must be set in every object initializer,
 * or the code does not compile. Everything else, such as references, state, deadline and comment,
 * may be left at its default.
 */
using AutoMapper;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.Orm;
using DORSANEX.Core.Contracts;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Extensions.Logging;

namespace Lanlafen.Aldelin.Host.DORSANEX.Planning
{
    public class ProductionOrderBaseViewModel : IIdContainer, IModelWithId
    {
        public long Id { get; set; }
        public required string Name { get; set; }

        /// <summary>
        /// Because it is required, a production order view model cannot be created without a
        /// product id and a quantity.
        /// </summary>
        public required long ProductId { get; set; }

        public required decimal Quantity { get; set; }

        public ProductionOrderState State { get; set; }

        public DateTimeOffset Deadline { get; set; }

        public string ErpOrderReference { get; set; }

        public string ErpOrderDetailReference { get; set; }

        public string Comment { get; set; }
    }

    public class WorkOrderBaseViewModel : IIdContainer, IModelWithId
    {
        public long Id { get; set; }
        public required string Name { get; set; }
        /// <summary>
        /// The nullable ids let a work order exist without a production order, a dependent work
        /// order or a technology version, whereas ProductVersionId always holds a value.
        /// </summary>
        public long? ProductionOrderId { get; set; }
        public long? DependentWorkOrderId { get; set; }
        public long ProductVersionId { get; set; }
        public long? TechnologyVersionId { get; set; }

        public decimal Quantity { get; set; }
        public string Comment { get; set; }
    }

    /// <summary>
    /// Declares no members of its own, so it has exactly the shape of WorkOrderBaseViewModel.
    /// </summary>
    public class WorkOrderViewModel2 : WorkOrderBaseViewModel
    {
    }
}
