/*
 * Gets a job tag by name, adds a tag and returns its id, or removes one.
 */
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface IJobTagService
{
    JobTagDto Get(long jobId, string tagName);

    long AddTag(long jobId, JobTagDto tagDto);

    void RemoveTag(long jobId, JobTagDto tagDto);
}
