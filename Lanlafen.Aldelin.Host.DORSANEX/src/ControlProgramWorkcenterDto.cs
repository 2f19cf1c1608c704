/*
 * Data object pairing an id with a short work-center equipment model and an equipment group model
 * with its equipments.
 */
using DORSANEX.Core.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ControlProgramWorkcenterDto : IIdContainer
{
    public long Id { get; set; }
    public EquipmentShortModel Workcenter { get; set; } = null!;
    public EquipmentGroupWithEquipmentsModel Group { get; set; } = null!;
}
