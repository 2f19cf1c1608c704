/*
 * Defines a persisted link between a work order and a production job, with the quantity assigned
 * to that job. The internal constructor sets both required references, then calls Initialize; on
 * any exception it calls InitializationError and rethrows. The protected constructors serve ORM
 * materialization and deserialization.
 */
using System.Runtime.Serialization;
using Lanlafen.Orm;
using Lanlafen.Orm.Validation;

namespace Lanlafen.Aldelin.Host.DORSANEX.Planning
{
    /// <summary>
    /// Generating an independent WorkOrderItem
    /// </summary>
    [HierarchyRoot]
    public class WorkOrderItem : DORSANEXDomainObject
    {
        [Field(Nullable = false)]
        public WorkOrder WorkOrder { get; set; }

        [Field(Nullable = false)]
        public ProductionJob Job { get; set; }

        /// <summary>
        /// The constructor does not assign Quantity; callers set it afterwards.
        /// </summary>
        [Field(Precision = DomainConstants.DecimalPrecision, Scale = DomainConstants.DecimalScale)]
        public decimal Quantity { get; set; }

        /// <summary>Creates the specified work order item</summary>
        /// <param name="workOrder">Work order </param>
        /// <param name="job">Job</param>
        internal WorkOrderItem(WorkOrder workOrder, ProductionJob job)
        {
            try
            {
                WorkOrder = workOrder;
                Job = job;


                Initialize(typeof(WorkOrderItem));
            }
            catch (System.Exception e)
            {
                InitializationError(typeof(WorkOrderItem), e);
                // A bare throw keeps the original exception and its stack trace.
                throw;
            }
        }

        #region [c] Matryoshka constructors

        // Deserialization constructor
        protected WorkOrderItem(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        // Constructor
        protected WorkOrderItem(Session session, EntityState state)
            : base(session, state)
        {
        }

        #endregion
    }
}
