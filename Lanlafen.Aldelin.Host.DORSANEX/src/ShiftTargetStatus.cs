/*
 * Five states numbered 0 to 4; Undefined is zero, hence the default.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public enum ShiftTargetStatus
    {
      Undefined,
      Created,
      Scheduled,
      Started,
      Completed
    }
}
