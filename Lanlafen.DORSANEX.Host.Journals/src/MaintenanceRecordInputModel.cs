/*
 * Carries the ids needed to record one maintenance event for a work center, rule version and
 * maintenance job at a timestamp.
 */
namespace Lanlafen.DORSANEX.Host.Journals;

using global::DORSANEX.Core.Contracts;

public class MaintenanceRecordInputModel : IIdContainer
{
  public long Id{get;set;}
  public DateTimeOffset Timestamp{get;set;}
  public long WorkCenterId{get;set;}
  public long RuleVersionId{get;set;}
  public long MaintenanceJobId{get;set;}
}
