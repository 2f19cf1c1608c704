/*
 * Groups three sets of clean limits, for user actions, user sessions and security audit actions,
 * and each starts at its defaults.
 */
namespace DORSANEX.Audit.Options;

public class StorageCleaningOptions
{
    public CleanOptions UserAction { get; private set; } = new();
    public CleanOptions UserSession { get; private set; } = new();
    public CleanOptions SecurityAuditAction { get; private set; } = new();
}
