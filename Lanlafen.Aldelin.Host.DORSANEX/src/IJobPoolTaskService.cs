/*
 * Creates, creates or updates, updates by name or removes job pools described in XML.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface IJobPoolTaskService
{
    JobPool CreateJobPool(JobPoolXml jobPoolXml);

    JobPool CreateOrUpdateJobPool(JobPoolXml jobPoolXml);

    JobPool UpdateJobPool(string name, JobPoolXml jobPoolXml);

    void RemoveJobPool(string name);
}
