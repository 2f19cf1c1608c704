/*
 * Pairs a schedule owner type with an owner id, and groups equipment and department ids. The
 * ScheduleOwners arrays have no default, so they stay null until set.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ScheduleOwnerModel
    {
        public ScheduleOwnerType OwnerType { get; set; }
        public long OwnerId { get; set; }

        public ScheduleOwnerModel(ScheduleOwnerType ownerType, long ownerId)
        {
            OwnerType = ownerType;
            OwnerId = ownerId;
        }

        public ScheduleOwnerModel()
        {
        }
    }

    public class ScheduleOwners
    {
        public long[] EquipmentIds { get; set; }
        public long[] DepartmentIds { get; set; }
    }
}
