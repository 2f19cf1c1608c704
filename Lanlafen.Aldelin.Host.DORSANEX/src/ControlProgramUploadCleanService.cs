/*
 * Timing rules for clearing uploads: a check is due more than one day after LastCheck, and a set
 * older than two days may be removed.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ControlProgramUploadCleanService : IControlProgramUploadCleanService
{
    internal DateTime LastCheck = DateTime.UtcNow;

    public bool NeedCheck() => (DateTime.UtcNow - LastCheck) is { TotalDays: > 1 };
    public bool NeedRemove(DateTime lastModified) => (DateTime.UtcNow - lastModified) is { TotalDays: > 2 };
}
