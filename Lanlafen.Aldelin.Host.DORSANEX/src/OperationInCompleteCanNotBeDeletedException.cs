/*
 * Defines a job-removal exception for a job that is complete. It carries the job id through the
 * base class.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using Lanlafen.Aldelin.Host.Base;

    public class OperationInCompleteCanNotBeDeletedException: JobRemoveException
    {

        #region Constructors

        public OperationInCompleteCanNotBeDeletedException(Job job)
            : base(job, ResourceManager.GetString("cantRemoveOrderInComplete"))
        {

        }

        #endregion
    }
}
