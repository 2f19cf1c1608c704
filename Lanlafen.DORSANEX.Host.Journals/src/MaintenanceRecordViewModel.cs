/*
 * Shows one maintenance record with id-and-name pairs where MaintenanceRecordInputModel keeps bare
 * ids, and adds profile and rule pairs that the input model lacks.
 */
using DORSANEX.Core.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.DORSANEX.Host.Journals;

public class MaintenanceRecordViewModel : IIdContainer
{
  public long          Id          {get;set;}
  public DateTimeOffset Timestamp  {get;set;}
  public IdNameModel WorkCenter {get;set;}
  public IdNameModel Profile {get;set;}
  public IdNameModel Rule {get;set;}
  public IdNameModel RuleVersion {get;set;}
  public IdNameModel MaintenanceJob {get;set;}
}
