/*
 * Models a site as a structural unit that belongs to one enterprise and holds a set of
 * departments. Those two fields back ParentUnit and ChildUnits, so generic hierarchy code can walk
 * from a site up to its enterprise and down to its departments. IsChildOf climbs the ParentUnit
 * chain to test whether the site is nested under a given unit. The name is unique across sites
 * through the index on Name.
 */
using System.Collections.Generic;
using Lanlafen.Orm;
using Lanlafen.Orm.Validation;
using Lanlafen.Orm.Weaving;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Структурная единица. Сайт.
    /// </summary>
    [HierarchyRoot]
    [EntityType]
    [Index(nameof(Name), Unique = true)]
    public class Site : AvailableToTheGroup
    {
        #region Fields

        /// <summary>
        /// Предприятие.
        /// </summary>
        [Field]
        [NotNullConstraint]
        public Enterprise Enterprise
        {
            get => GetFieldValue<Enterprise>();
            private set => SetFieldValue(value);
        }

        /// <summary>
        /// Цеха.
        /// </summary>
        [Field]
        [Association(OnOwnerRemove = OnRemoveAction.Clear, OnTargetRemove = OnRemoveAction.Cascade, PairTo = nameof(DORSANEXDepartment.Site))]
        public EntitySet<DORSANEXDepartment> Departments
        {
            get => GetFieldValue<EntitySet<DORSANEXDepartment>>();
            private set => SetFieldValue(value);
        }
        #endregion


        #region Relations

        /// <summary>
        /// Родительская структурная единица.
        /// </summary>
        public override IStructuralUnit ParentUnit { get => Enterprise; }

        /// <summary>
        /// Дочерние структурные единицы.
        /// </summary>
        public override IEnumerable<IStructuralUnit> ChildUnits { get => Departments; }


        /// <summary>
        /// Находится ли текущее подразделение дочерним к родительскому подраздлению <paramref name="owner"/>.
        /// </summary>
        /// <param name="owner">Родительское подразделение.</param>
        public override bool IsChildOf(IStructuralUnit owner)
        {
            // The walk starts at the site itself, but only its ancestors are compared, so passing
            // the site as owner returns false.
            var parent = this as IStructuralUnit;
            while (parent.ParentUnit != null)
            {
                // The == here compares interface references, so it checks object identity. For a
                // site under enterprise E with no parent, owner E gives true and any other owner
                // gives false.
                if (parent.ParentUnit == owner)
                    return true;
                parent = parent.ParentUnit;
            }
            return false;
        }
        #endregion Relations


        #region Constructors

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="enterprise">Предприятие.</param>
        /// <param name="name">Имя.</param>
        public Site(Enterprise enterprise, string name) : base()
        {
            // Enterprise has a private setter, so within this class only this constructor assigns
            // it.
            Enterprise = enterprise;
            Name = name;
            Inherit = true;
        }

        #endregion // Constructors
    }
}
