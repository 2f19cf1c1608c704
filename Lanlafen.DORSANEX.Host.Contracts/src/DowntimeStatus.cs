/*
 * Downtime status codes start at 1, so zero is not a member.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

public enum DowntimeStatus
{
    Ignored = 1,
    Processed = 2,
    Active = 3,
    Finished = 4,
    Manual = 5,
    Automatic = 6
}
