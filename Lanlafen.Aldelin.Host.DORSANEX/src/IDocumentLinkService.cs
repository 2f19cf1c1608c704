/*
 * Declares job document link operations: a grid page and a composable query for one job, adding a
 * link to a job and returning the stored link, and removal by link id.
 */
using System.Linq;
using DORSANEX.Core.Grid;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IDocumentLinkService
    {
        public GridRequestResult<JobDocumentLinkDto> GetGridByJob(long jobId, GridRequestOptions gridOptions);

        public IQueryable<JobDocumentLinkDto> GetByJob(long jobId);

        public JobDocumentLinkDto Add(long jobId, JobDocumentLinkDto documentLink);

        public void Remove(long documentLinkId);
    }
}
