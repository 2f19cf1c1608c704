/*
 * ORM entity interface for a node in a unit tree, with a parent, children, a schedule, downtime
 * autoclassification settings and four reason sets, each set paired with a UseParent flag.
 */
using System.Collections.Generic;
using Lanlafen.Orm;
using Lanlafen.Orm.Weaving;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [EntityInterface]
    public interface IStructuralUnit: IDPADomainObject
    {
        /// <summary>
        /// Name, Description and the tree links are read-only here, while Schedule, the flags and
        /// the settings can be set.
        /// </summary>
        string Name { get; }
        string Description { get;}

        IStructuralUnit ParentUnit { get; }
        IEnumerable<IStructuralUnit> ChildUnits { get; }
        bool IsChildOf(IStructuralUnit unit);

        Schedule Schedule { get; set; }
        bool UseParentDowntimeReasons { get; set; }
        bool UseParentOvertimeReasons { get; set; }
        bool UseParentOperationRunSuspendReasons { get; set; }
        bool UseParentUnderproductionReasons { get; set; }
        DowntimeAutoclassificationSettings DowntimeAutoclassificationSettings { get; set; }

        DORSANEXEntitySet<ReferenceBookReasonsOfDowntime> AvailableDowntimeReasons { get; }
        DORSANEXEntitySet<ReferenceBookReasonsOfOvertime> AvailableOvertimeReasons { get; }
        DORSANEXEntitySet<OperationRunSuspendReason> AvailableOperationRunSuspendReasons { get; }
        DORSANEXEntitySet<UnderproductionReason> AvailableUnderproductionReasons { get; }
    }
}
