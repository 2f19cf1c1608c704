/*
 * Records a machine state for one piece of equipment from a fixed start date. The constructor
 * keeps only the equipment's Id inside an EntityReference, so the stored value is whatever Id the
 * equipment has at that moment. Type and EndDate stay settable afterwards.
 */
#region

using System;
using DORSANEX.Adapter.Dto.Contracts;
using DORSANEX.Core.Contracts;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

#endregion

namespace DORSANEX.Adapter.Dto
{
    public class EquipmentStateDto : IEndOwner, IIdContainer
    {
        public EquipmentStateDto(EquipmentDto equipment, DateTimeOffset startDate, MachineStateType type)
        {
            Equipment = new EntityReference(equipment.Id);
            StartDate = startDate;
            Type = type;
        }

        private EquipmentStateDto()
        {

        }

        public long Id { get; private set; }

        public DateTimeOffset StartDate { get; private set; }

        public DateTimeOffset? EndDate { get; set; }

        public MachineStateType Type { get; set; }

        public EntityReference Equipment { get; private set; }
    }
}
