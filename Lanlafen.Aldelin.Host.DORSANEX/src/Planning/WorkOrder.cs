/*
 * Defines a persisted work order: a named quantity of a product version, optionally tied to a
 * production order and a technology version, and linked to other work orders through
 * DependentWorkOrder and its paired WorkOrders set. The internal constructor assigns the two
 * required fields, then calls Initialize. If any step throws, it calls InitializationError and
 * rethrows. The protected constructors let the ORM rebuild instances from serialization or session
 * state.
 */
using System.Runtime.Serialization;
using Lanlafen.Orm;
using Lanlafen.Orm.Validation;

namespace Lanlafen.Aldelin.Host.DORSANEX.Planning
{
    /// <summary>
    /// Generating an independent WorkOrder
    /// </summary>
    [HierarchyRoot]
    public class WorkOrder : DORSANEXDomainObject
    {
        [Field(Nullable=true)]
        public string ExternalIdentifier { get; set; }

        [Field(Nullable = false)]
        [NotNullOrEmptyConstraint]
        public string Name { get; set; }

        [Field(Nullable = true)]
        [Association(OnTargetRemove = OnRemoveAction.Cascade)]
        public ProductionOrder ProductionOrder { get; set; }

        [Field(Nullable = false)]
        public ProductVersion ProductVersion { get; set; }

        [Field(Nullable = true)]
        public TechnologyVersion TechnologyVersion { get; set; }

        [Field(Precision = DomainConstants.DecimalPrecision, Scale = DomainConstants.DecimalScale)]
        public decimal Quantity { get; set; }

        [Field]
        public string Comment { get; set; }
        
        [Field(Nullable = true)]
        public WorkOrder DependentWorkOrder { get; set; }

        /// <summary>
        /// PairTo makes this set the inverse of DependentWorkOrder: it holds the work orders whose
        /// DependentWorkOrder is this one. The owner-remove action is Cascade and the target-remove
        /// action is Clear.
        /// </summary>
        [Field]
        [Association(PairTo = nameof(DependentWorkOrder), OnOwnerRemove = OnRemoveAction.Cascade, OnTargetRemove = OnRemoveAction.Clear)]
        public EntitySet<WorkOrder> WorkOrders { get; set; }

        /// <summary>
        /// Not marked as a field; in memory it is derived from ExternalIdentifier, as the query compiler does.
        /// </summary>
        public bool Imported { get => ExternalIdentifier != null; set { } }

        /// <summary>Creates the specified work order</summary>
        /// <param name="name">Work order name</param>
        /// <param name="productVersion">Product version</param>
        internal WorkOrder(string name, ProductVersion productVersion)
        {
            try
            {
                // Name and ProductVersion are assigned before Initialize runs, so they are already
                // set when it is called.
                Name = name;
                ProductVersion = productVersion;

                Initialize(typeof(WorkOrder));
            }
            catch (System.Exception e)
            {
                InitializationError(typeof(WorkOrder), e);
                // A bare throw rethrows the same exception with its stack trace intact, after
                // InitializationError has been called.
                throw;
            }
        }

        #region [c] Matryoshka constructors

        // Deserialization constructor
        protected WorkOrder(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        // Constructor
        protected WorkOrder(Session session, EntityState state)
            : base(session, state)
        {
        }
        #endregion
    }
}
