namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using System;
    using System.Runtime.Serialization;
    using Lanlafen.Orm;
    using Lanlafen.Orm.Configuration;
    using Lanlafen.Orm.Model;
    using Lanlafen.Orm.Weaving;

    ///<summary>
    /// Duration by which a job exceeded its standard duration for an overtime reason.
    ///</summary>
    [HierarchyRoot]
    [EntityType]
    public class JobOvertimeReasonDuration : DORSANEXDomainObject
    {
        /// <summary>
        /// Reason overhours.
        /// </summary>
        [Field]
        [Association(OnTargetRemove = OnRemoveAction.Cascade)]
        public ReferenceBookReasonsOfOvertime OvertimeReason { get; set; }
        
        /// <summary>
        /// Задание.
        /// </summary>
        [Field]
        public Job Job { get; set; }
         
        /// <summary>
        /// Длительность превышения норимативной длительности.
        /// </summary>
        [Field]
        public TimeSpan Duration { get; set; }
        
        /// <inheritdoc/>
        public JobOvertimeReasonDuration()
			: base()
		{
            // The type has no required fields at construction. OvertimeReason, Job and Duration
            // are set afterwards through the public setters.
            try
            {
                // Removing the overtime reason also removes this record, because the association
                // cascades on target removal.
                base.Initialize(typeof(JobOvertimeReasonDuration));
            }
            catch (Exception exception)
            {
                base.InitializationError(typeof(JobOvertimeReasonDuration), exception);
                throw;
            }
        }

        #region Serialization Support

        /// <inheritdoc/>
        protected JobOvertimeReasonDuration(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{ }

        #endregion
    }
}
