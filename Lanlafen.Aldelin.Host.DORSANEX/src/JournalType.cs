/*
 * Codes for the kinds of journal records and events, numbered one to eighteen with no gaps;
 * because the values are explicit, reordering the members changes no number.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public enum JournalType
{
	ControlProgramEventRecord = 1,

	SubProgramRecord = 2,

	NCSubProgramEvent = 3,

	Downtime = 4,

	ProductionConfirmRecord = 5,

	MachineModeRecord = 6,

	MachineModeEvent = 7,

	SignalRecord = 8,

	DownloadSubProgram = 9,

	DownloadProgramRecord = 10,

	MessageEvent = 11,

	ServerStatusRecord = 12,

	MachineStateRecord = 13,

	MachineStateEvent = 14,

	EquipmentSwitchedOffStatisticRecord = 15,

	MachineStatisticsEvent = 16,

	ProcessingProgramRecord = 17,

	NCProgramEvent = 18,
}
