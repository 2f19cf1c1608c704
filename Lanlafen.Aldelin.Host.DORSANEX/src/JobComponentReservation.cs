/*
 * Records a quantity of one component product, from one named batch, reserved against a production
 * job, as a persisted entity. The unique index over owner, component and batch allows one row per
 * such combination, so a second batch of the same component gets its own row. The public
 * constructor checks its arguments, fills the fields, then calls base initialization; the
 * protected constructor rebuilds an instance from serialized data without these checks. Deleting
 * the job cascades to its reservations, while deleting the component only clears the reference.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using System;
    using System.Runtime.Serialization;
    using Lanlafen.Orm;
    using Lanlafen.Orm.Configuration;
    using Lanlafen.Orm.Model;
    using Lanlafen.Orm.Validation;
    using Lanlafen.Orm.Weaving;

    ///<summary>
    /// Journal of material transfer of a component in the amount of a production order.
    ///</summary>
    [Index(nameof(Owner), nameof(Component), nameof(Batch), Unique = true)]
    [HierarchyRoot]
    [EntityType]
    public class JobComponentReservation : DORSANEXDomainObject
    {
        /// <summary>
        /// DORSANEX document provided.
        /// </summary>
        [Field]
        [Association(PairTo = nameof(ProductionJob.ComponentReservation), OnTargetRemove = OnRemoveAction.Clear, OnOwnerRemove = OnRemoveAction.Cascade)]
        public ProductionJob Owner { get; private set; }

        /// <summary>
        /// Changed material.
        /// </summary>
        [Field]
        [Association(OnTargetRemove = OnRemoveAction.Clear)]
        public ReferenceBookOfProducts Component { get; private set; }

        /// <summary>
        /// The batch to which the material being changed belongs.
        /// </summary>
        [Field]
        [NotNullOrEmptyConstraint]
        public string Batch { get; private set; }

        /// <summary>
        /// The quantity of the transferred material.
        /// </summary>
        [Field(Scale = DomainConstants.DecimalScale, Precision = DomainConstants.DecimalPrecision)]
        public decimal Quantity { get; set; }

        /// <inheritdoc/>
        public JobComponentReservation(ProductionJob job, ReferenceBookOfProducts component, string batch, decimal quantity)
			: base()
		{
            try
            {
                // Whitespace-only text is rejected as well as null and empty text, so a batch made
                // only of spaces fails before any field is set.
                if (string.IsNullOrWhiteSpace(batch))
                {
                    throw new ArgumentException($"'{nameof(batch)}' cannot be null or whitespace.", nameof(batch));
                }

                // Owner and component are checked in this order, so when both are null the
                // exception names job.
                this.Owner = job ?? throw new ArgumentNullException(nameof(job));
                this.Component = component ?? throw new ArgumentNullException(nameof(component));
                this.Batch = batch;
                this.Quantity = quantity;
                base.Initialize(typeof(JobComponentReservation));
            }
            catch (Exception exception)
            {
                // The failure is reported to the base class for this type, and then the same
                // exception is rethrown with its stack trace.
                base.InitializationError(typeof(JobComponentReservation), exception);
                throw;
            }
        }

        #region Serialization Support

        /// <inheritdoc/>
        protected JobComponentReservation(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{ }

        #endregion
    }
}
