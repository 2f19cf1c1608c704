/*
 * Pairs a machine state type with a list of equipment state records, both taken from the
 * constructor and privately settable.
 */
using System.Collections.Generic;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class EquipmentStateRecordModelGroup(
  MachineStateType type,
  List<EquipmentStateRecordModel> models)
{
    public MachineStateType EquipmentStateType { get; private set; } = type;
    public List<EquipmentStateRecordModel> Models { get; private set; } = models;
}
