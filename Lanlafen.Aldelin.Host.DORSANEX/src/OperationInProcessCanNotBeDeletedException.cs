/*
 * Defines a job-removal exception for a job still in process. The job id is kept through the base
 * class.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using Lanlafen.Aldelin.Host.Base;

    public class OperationInProcessCanNotBeDeletedException: JobRemoveException
    {

        #region Constructors

        public OperationInProcessCanNotBeDeletedException(Job job)
            : base(job, ResourceManager.GetString("cantRemoveOrderInProcess"))
        {

        }

        #endregion
    }
}
