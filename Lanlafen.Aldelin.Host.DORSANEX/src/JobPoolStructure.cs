/*
 * Links a job pool to one target, either a single piece of equipment or a group of working
 * centers; each constructor sets one of the two and nulls the other. The entry is removed when its
 * equipment or group is removed. It appears in JobPool.Structure through the paired association.
 */
using Lanlafen.Orm;
using Lanlafen.Orm.Providers;
using Lanlafen.Orm.Validation;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [HierarchyRoot]
    public class JobPoolStructure : DORSANEXDomainObject
    {
        [Field(Nullable = false), NotNullConstraint]
        public JobPool JobPool { get; private set; }

        [Field, Association(OnTargetRemove = OnRemoveAction.Cascade)]
        public Equipment Equipment { get; private set; }

        [Field, Association(OnTargetRemove = OnRemoveAction.Cascade)]
        public ReferenceBookOfGroupOfWorkingCenters Group { get; private set; }

        public JobPoolStructure(JobPool jobPool, Equipment equipment)
	    {
            try
            {
                // JobPool carries a not-null constraint, whereas Equipment and Group are plain
                // fields, so neither constructor rejects a null target.
                JobPool = jobPool;
                Equipment = equipment;
                Group = null;
                Initialize(typeof(JobPoolStructure));
            }
        catch (global::System.Exception ex) 
        { 
            InitializationError(typeof(JobPoolStructure),ex);
            throw; 
        }
    }

        public JobPoolStructure(JobPool jobPool, ReferenceBookOfGroupOfWorkingCenters group)
        {
            try
            {
                JobPool = jobPool;
                Equipment = null;
                Group = group;
                Initialize(typeof(JobPoolStructure));
            }
        catch (global::System.Exception ex) 
        { 
            InitializationError(typeof(JobPoolStructure),ex);
            throw; 
        }
    }
    }

}
