/*
 * Defines a job-removal exception whose localized message names the job's current status.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using Lanlafen.Aldelin.Host.Base;

    public class CannotRemoveJobException: JobRemoveException
    {

        #region Constructors

        /// <summary>
        /// The status display name fills the "cantRemoveOrderInStateX" placeholder, and the base
        /// constructor records job.Id.
        /// </summary>
        public CannotRemoveJobException(Job job)
            : base(job, ResourceManager.GetString("cantRemoveOrderInStateX", job.Status.GetName()))
        {

        }

        #endregion
    }
}
