/*
 * The result of one audit publish attempt, returned by the audit adapter and the audit strategy.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public enum AuditPublishStatus
    {
        Published,
        Skipped,
        Failed
    }
}
