/*
 * Downtime journal row with version, start and optional end, status, comment, user, and the work
 * center and downtime reason as id and name pairs.
 */
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface IDowntimeJournalModel : IModelWithId
{
    int VersionId { get; set; }
    DateTimeOffset StartDate { get; set; }
    DateTimeOffset? EndDate { get; set; }
    DowntimeStatus Status { get; set; }
    string Comment { get; set; }
    string User { get; set; }
    long WorkCenterId { get; set; }
    string WorkCenterName { get; set; }
    long DowntimeReasonId { get; set; }
    string DowntimeReasonName { get; set; }
}
