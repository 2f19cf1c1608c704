/*
 * Describes a downtime journal row that stores work center and downtime reason as flat id and name
 * pairs rather than an IdNameModel array. It also holds version id, status, comment, user, a start
 * date and a nullable end date.
 */
using System;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Journals;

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
