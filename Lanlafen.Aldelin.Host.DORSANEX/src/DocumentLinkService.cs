/*
 * Reads, adds and removes document links attached to a job through the database session. Both read
 * methods filter links by the owning job's id and project them into the same DTO shape. The grid
 * variant passes that projection to ToGridRequestResult with the caller's options, while GetByJob
 * returns the query without running it. Add loads the job and builds a new link entity from it.
 * Remove loads a link by id and calls its Remove. Neither method saves or commits anything itself,
 * so persistence depends on how the session is handled around these calls.
 */
using System.Linq.Expressions;
using DORSANEX.Core.DO;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Grid;
using Microsoft.AspNetCore.Http.HttpResults;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class DocumentLinkService(IDatabaseContext dbContext) : IDocumentLinkService
{
    /// <summary>
    /// Get grid by jobId
    /// </summary>
    /// <param name="jobId">Id of Job</param>
    /// <param name="gridOptions">Request Options</param>
    /// <returns><see cref="GridRequestResult" /></returns>
    public GridRequestResult<JobDocumentLinkDto> GetGridByJob(long jobId, GridRequestOptions gridOptions)
    {
        var jobDocumentLinks = dbContext.Session.Query.All<JobDocumentLink>()
            .Where(x => x.Owner.Id == jobId)
            .Select(l => new JobDocumentLinkDto
            {
                Id = l.Id,
                DocumentType = l.DocumentType,
                Link = l.Link
            });

        return jobDocumentLinks.ToGridRequestResult(gridOptions);
    }

    /// <summary>
    /// Получить адреса документов по заданию.
    /// </summary>
    /// <param name="jobId">Идентификатор задания.</param>
    /// <returns>Адреса документов по заданию.</returns>
    public IQueryable<JobDocumentLinkDto> GetByJob(long jobId)
    {
        var logs = dbContext.Session.Query.All<JobDocumentLink>()
            .Where(x => x.Owner.Id == jobId)
            .Select(l => new JobDocumentLinkDto
            {
                Id = l.Id,
                DocumentType = l.DocumentType,
                Link = l.Link
            });
        // Returned without being run, so any further filtering by the caller becomes part of the
        // same query.
        return logs;
    }

    public JobDocumentLinkDto Add(long jobId, JobDocumentLinkDto documentLink)
    {
        var job = dbContext.Session.Query.Single<Job>(jobId);
        // The link is created through its constructor with the loaded job, and the returned Id,
        // type and address are read back from this new instance rather than from the incoming DTO.
        var jobDocumentLink = new JobDocumentLink(job, documentLink.DocumentType, documentLink.Link);

        return new JobDocumentLinkDto
        {
            Id = jobDocumentLink.Id,
            DocumentType = jobDocumentLink.DocumentType,
            Link = jobDocumentLink.Link,
        };
    }

    public void Remove(long documentLinkId)
    {
        var documentLink = dbContext.Session.Query.Single<JobDocumentLink>(documentLinkId);
        documentLink.Remove();
    }
}
