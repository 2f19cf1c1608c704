/*
 * Defines a named pool of production jobs: Structure lists the equipment or work-center groups it
 * covers, and Items lists the jobs queued in it. Name is required, must not be empty and must be
 * unique.
 */
using Lanlafen.Orm;
using Lanlafen.Orm.Providers;
using Lanlafen.Orm.Validation;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [HierarchyRoot]
    [Index("Name", Unique = true)]
    public class JobPool : DORSANEXDomainObject
    {
        [NotNullOrEmptyConstraint, Field(Nullable = false)]
        public string Name { get; set; }

        /// <summary>
        /// Paired with JobPoolStructure.JobPool; removing the pool removes its structure entries,
        /// and a removed entry is dropped from this set.
        /// </summary>
        [Field, Association(PairTo = nameof(JobPoolStructure.JobPool), OnOwnerRemove = OnRemoveAction.Cascade, OnTargetRemove = OnRemoveAction.Clear)]
        public EntitySet<JobPoolStructure> Structure { get; private set; }

        [Field, Association(PairTo = nameof(JobPoolItem.JobPool), OnOwnerRemove = OnRemoveAction.Cascade, OnTargetRemove = OnRemoveAction.Clear)]
        public EntitySet<JobPoolItem> Items { get; private set; }

        public JobPool(string name)
        { 
            try
            {
                Name = name;
                Initialize(typeof(JobPool));
            }
        catch (global::System.Exception ex) 
        { 
            InitializationError(typeof(JobPool),ex);
            throw; 
        }
        }
    }

}
