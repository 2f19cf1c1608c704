/*
 * Status rules: CoerceStatus keeps a pending cancellation from being overwritten by Running, and
 * IsFinal treats Cancelled, Failed and Completed as terminal.
 */
using DORSANEX.Core.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public static class ReportStatusExt
{
    public static ReportStatus CoerceStatus(this ReportStatus status, ReportStatus newStatus)
    {
        // Runner can set status to Running while CancellationRequested is requested
        if (status == ReportStatus.CancellationRequested &&
            newStatus == ReportStatus.Running)
        {
            return status;
        }

        // Every other pair passes through, so CancellationRequested can still move to Cancelled.
        return newStatus;
    }

    public static bool IsFinal(this ReportStatus status)
    {
        return ReportStatus.Cancelled == status ||
               ReportStatus.Failed == status ||
               ReportStatus.Completed == status;
    }
}
