/*
 * Numbers the timeline kinds with explicit, non-contiguous values, so stored numbers must keep
 * these exact values.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public enum TimeLineType
{
	Errors = 1,
	Signals = 2,
	ProductRelease = 3,
	ProgramUpload = 6,
	Jobs = 7,
	ProgramComparison = 9,
	Maintenance = 10,
	JobOutputs = 11,
	ProgramEventUndefined = 20,
	ProgramEventComplete = 22,
	ProgramEventCancel = 23,
	ProgramEventRunning = 26,
	ProgramEventIdle = 27,
	ProgramEventWaiting = 28,
}
