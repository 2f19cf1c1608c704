/*
 * Transfer object tying an id to one work center and to an equipment group with its equipment.
 */
using DORSANEX.Core.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ParameterSetStructureDto : IIdContainer
    {
        public long Id { get; set; }
        public EquipmentShortModel WorkCenter { get; set; }
        public EquipmentGroupWithEquipmentsModel Group {get;set;}
    }
}
