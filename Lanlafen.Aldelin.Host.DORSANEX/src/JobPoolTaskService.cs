/*
 * Creates, updates and removes job pools from XML descriptions, finding each pool by name through
 * the XML task helper. Create refuses an existing name, create-or-update reuses a pool of that
 * name or makes a new one, and update looks the pool up by its current name and checks the new
 * name only when it differs. All three end in the same structure step, which hands the XML
 * equipment list and the pool structure to a shared helper with name keys and factories for new
 * parts.
 */
using System.Xml.Serialization;
using DORSANEX.Core.DO;
using DORSANEX.Core.DO.Context;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class JobPoolTaskService : IJobPoolTaskService
    {
        public JobPool CreateJobPool(JobPoolXml jobPoolXml)
        {
            XmlTaskHelper.ThrowIfJobPoolExists(jobPoolXml.Name);

            var jobPool = new JobPool(jobPoolXml.Name);
            UpdateJobPoolStructure(jobPoolXml, jobPool);

            return jobPool;
        }

        public JobPool CreateOrUpdateJobPool(JobPoolXml jobPoolXml)
        {
            var jobPool = XmlTaskHelper.GetJobPool(jobPoolXml.Name) ?? new JobPool(jobPoolXml.Name);
            jobPool.Name = jobPoolXml.Name;
            UpdateJobPoolStructure(jobPoolXml, jobPool);

            return jobPool;
        }

        public JobPool UpdateJobPool(string name, JobPoolXml jobPoolXml)
        {
            var jobPool = XmlTaskHelper.GetJobPoolOrThrow(name);

            // The comparison is ordinal, so a change only in letter case is treated as a rename
            // and checked against existing pools.
            if (!string.Equals(name, jobPoolXml.Name, StringComparison.Ordinal))
            {
                XmlTaskHelper.ThrowIfJobPoolExists(jobPoolXml.Name);
            }

            jobPool.Name = jobPoolXml.Name;
            UpdateJobPoolStructure(jobPoolXml, jobPool);

            return jobPool;
        }

        public void RemoveJobPool(string name)
        {
            var jobPool = XmlTaskHelper.GetJobPoolOrThrow(name);
            jobPool.Remove();
        }

        private static void UpdateJobPoolStructure(JobPoolXml jobPoolXml, JobPool jobPool)
        {
            // Existing parts are keyed by equipment name or group name; the two factories build a
            // new structure row for an equipment or a group.
            EquipmentBaseCollectionHelper.CreateOrUpdateLinkedEquipment(jobPoolXml.Equipment, jobPool.Structure, item => item.Equipment?.Name, item => item.Group?.Name,
                equipment => new JobPoolStructure(jobPool, equipment),
                group => new JobPoolStructure(jobPool, group));
        }
    }
}
