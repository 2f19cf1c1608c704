/*
 * Stores the assignment of a user to a piece of equipment in a given staff role, with an order
 * number. The unique index lets each equipment, user and role combination occur once. The second
 * index looks up by role and user and also carries equipment and order.
 */
using Lanlafen.Orm;
using Lanlafen.Orm.Validation;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [HierarchyRoot]
    [Index(nameof(Equipment), new[] { nameof(Staff), nameof(StaffRole) }, Unique = true)]
    [Index(nameof(StaffRole), new[] { nameof(Staff) }, IncludedFields = new[] { nameof(Equipment), nameof(OrderIndex) })]
    public class EquipmentStaff : DORSANEXDomainObject
    {
        [Field, NotNullConstraint]
        public Equipment Equipment { get; set; }

        [Field, NotNullConstraint]
        public EquipmentStaffRole StaffRole { get; set; }

        [Field, NotNullConstraint, Association(OnTargetRemove = OnRemoveAction.Cascade)]
        public DorsanexUser Staff { get; set; }

        [Field]
        public int OrderIndex { get; set; }

        public void UpdateStaff(DorsanexUser dorsanexUser)
        {
            this.Staff = dorsanexUser;
        }

        // Only equipment, user and role are set here, so OrderIndex stays 0. Any exception is
        // passed to InitializationError and then rethrown unchanged.
        public EquipmentStaff(Equipment equipment, DorsanexUser staff, EquipmentStaffRole staffRole) 
        { 
            try
            {
                this.Equipment = equipment;
                Staff = staff;
                StaffRole = staffRole;
                Initialize(typeof(EquipmentStaff));
            }
            catch (global::System.Exception ex) 
            { 
                InitializationError(typeof(EquipmentStaff),ex);
                throw; 
            }
        }
    }
}
