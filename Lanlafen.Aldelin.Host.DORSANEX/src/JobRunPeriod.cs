/*
 * Stores one span of a job's execution or suspension, with start and end times, the operators who
 * started and stopped it, and, for suspended spans, a reason and a comment. Instances are created
 * only through the two static factories, which call private constructors; the suspended factory
 * runs both constructors in turn. An open span has no End until Stop sets it, and GetDuration
 * measures up to a given moment or up to End, whichever comes first. Indexes on the job or
 * operation run, alone and together with End, serve lookups of periods by end time.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using System;
    using System.Runtime.Serialization;
    using Lanlafen.DORSANEX.Host.Contracts;
    using Lanlafen.Orm;
    using Lanlafen.Orm.Configuration;
    using Lanlafen.Orm.Model;
    using Lanlafen.Orm.Validation;
    using Lanlafen.Orm.Weaving;

    /// <summary>
    /// Production execution period.
    /// </summary>
    [IgnoreHistory]
    [HierarchyRoot]
    [EntityType]
    [Index(nameof(Job))]
    [Index(nameof(Job), nameof(End))]
    [Index(nameof(JobTechnologyOperationRun))]
    [Index(nameof(JobTechnologyOperationRun), nameof(End))]
    public class JobRunPeriod : DORSANEXDomainObject
    {
        #region Properties
        
        /// <summary>
        /// Production execution period.
        /// </summary>
        [Field(Nullable = false, NullableOnUpgrade = true)]
        [NotNullConstraint]
        [Association(OnTargetRemove = OnRemoveAction.Clear, OnOwnerRemove = OnRemoveAction.None)]
        public Job Job { get; private set; }

        /// <summary>
        /// Technological operation.
        /// </summary>
        [Field]
        public JobOperationRun JobTechnologyOperationRun { get; private set; }
        
        /// <summary>
        /// Время начала периода.
        /// </summary>
        [Field]
        public DateTimeOffset Start { get; private set; }

        /// <summary>
        /// Время окнчания периода.
        /// </summary>
        [Field]
        public DateTimeOffset? End { get; private set; }
        
        /// <summary>
        /// Статус периода.
        /// </summary>
        [Field]
        public RunPeriodStatus Status { get; private set; }

        /// <summary>
        /// Оператор, запустивший работу.
        /// </summary>
        [Field]
        [Association(OnTargetRemove = OnRemoveAction.Cascade)]
        public DorsanexUser StartOperator { get; private set; }

        /// <summary>
        /// Оператор, остановивший работу.
        /// </summary>
        [Field]
        [Association(OnTargetRemove = OnRemoveAction.Cascade)]
        public DorsanexUser EndOperator { get; private set; }

        /// <summary>
        /// Причина приостановки
        /// </summary>
        [Field]
        public OperationRunSuspendReason OperationRunSuspendReason { get; private set; }

        /// <summary>
        /// Комментарий к приостановке
        /// </summary>
        [Field]
        public string OperationRunSuspendComment { get; private set; }

        #endregion

        /// <summary>
        /// Получить длительность работы на момент времени.
        /// </summary>
        /// <param name="atTime">Время, для которого необходимо получить длительность периода.</param>
        /// <returns>Длительность работы.</returns>
        public TimeSpan GetDuration(DateTimeOffset atTime)
        {
            // A moment before Start has no meaningful duration, so it throws instead of returning
            // a negative span.
            if (atTime < this.Start)
            {
                throw new ArgumentException($"Can not calculate duration at time {atTime}, {nameof(this.Start)} is {this.Start}.", nameof(atTime));
            }

            // An open period counts up to the requested moment: Start 10:00, no End and atTime
            // 10:45 give 45 minutes.
            if (this.End == null)
            {
                return atTime - this.Start;
            }

            // For a closed period the moment is clamped to End: Start 10:00, End 10:30 and atTime
            // 10:10 give 10 minutes, while atTime 11:00 falls through and gives 30.
            if (atTime < this.End)
            {
                return atTime - this.Start;
            }

            return this.End.Value - this.Start;
        }

        /// <summary>
        /// Остановка периода.
        /// </summary>
        /// <param name="stopTime">Время остановки.</param>
        /// <param name="endOperator">Оператор остановки.</param>
        public void Stop(DateTimeOffset stopTime, DorsanexUser endOperator)
        {
            // Only End and EndOperator change; Status keeps the value the period was created with,
            // and stopTime is stored as given.
            this.End = stopTime;
            this.EndOperator = endOperator;
        }

        public static JobRunPeriod CreateRunning(Job job, DateTimeOffset start, DorsanexUser startOperator)
        {
            // Running periods carry no suspend reason or comment.
            return new JobRunPeriod(job, start, RunPeriodStatus.Running, startOperator);
        }

        public static JobRunPeriod CreateSuspended(Job job, DateTimeOffset start, DorsanexUser startOperator, OperationRunSuspendReason operationRunSuspend, string operationRunSuspendComment)
        {
            // The reason must not be null, but the comment may be.
            return new JobRunPeriod(job, start, RunPeriodStatus.Suspended, startOperator, operationRunSuspend, operationRunSuspendComment);
        }

        /// <inheritdoc/>
        private JobRunPeriod(Job job, DateTimeOffset start, RunPeriodStatus status, DorsanexUser startOperator)
			: base()
		{
            try
            {
                this.Job = job;
                this.Start = start;
                this.Status = status;
                this.StartOperator = startOperator;
                base.Initialize(typeof(JobRunPeriod));
            }
            catch (Exception exception)
            {
                // After the failure is reported to the base class, throw rethrows the original
                // exception with its stack trace.
                base.InitializationError(typeof(JobRunPeriod), exception);
                throw;
            }
        }

        /// <inheritdoc/>
        private JobRunPeriod(Job job, DateTimeOffset start, RunPeriodStatus status, DorsanexUser startOperator, OperationRunSuspendReason operationRunSuspendReason, string operationRunSuspendComment)
			: this(job, start, status, startOperator)
		{
            try
            {
                // The chained constructor has already set job, start, status and operator and run
                // initialization before this check. A null reason still throws, and the error is
                // reported for this type and rethrown.
                this.OperationRunSuspendReason = operationRunSuspendReason ?? throw new ArgumentNullException(nameof(operationRunSuspendReason));
                this.OperationRunSuspendComment = operationRunSuspendComment;
                base.Initialize(typeof(JobRunPeriod));
            }
            catch (Exception exception)
            {
                base.InitializationError(typeof(JobRunPeriod), exception);
                throw;
            }
        }

        #region Serialization Support

        /// <inheritdoc/>
        protected JobRunPeriod(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{ }

        #endregion
    }
}
