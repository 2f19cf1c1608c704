/*
 * Defines a base exception for failed job removal that carries the job's id.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using System;
    using global::DORSANEX.Core.Exceptions;
    using Lanlafen.Aldelin.Host.Base;

    public class JobRemoveException: BusinessException
    {

        /// <summary>
        /// The id is copied from the job, so handlers can report which job failed without holding
        /// the entity.
        /// </summary>
        public long JobId { get; set; }

        public JobRemoveException(Job job, string message)
            : base(message)
        {
            JobId = job.Id;
        }

        /// <summary>
        /// Chains to the constructor above, and the message combines the job id with the inner
        /// exception's message. The inner exception itself is not stored.
        /// </summary>
        public JobRemoveException(Job job, Exception ex)
            : this(job, ResourceManager.GetString("cantRemoveOrderXWithMessageY", job.Id, ex.Message))
        {

        }
    }
}
