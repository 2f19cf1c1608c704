/*
 * Result of a recorded control program event. No member is 0, so a default value matches neither
 * status.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public enum ControlProgramEventRecordStatus
    {
        Success = 1,
        Error = 2
    }
}
