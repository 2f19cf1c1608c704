/*
 * Holds one indicator validation row shaped for a grid. Where the base model keeps bare foreign
 * ids, this type carries id-and-name pairs for related entities and adds a parameter set. It does
 * not derive from IndicatorValidationRecordJournalBaseModel, so the fields the two types share are
 * declared twice and must be kept in step by hand.
 */
using DORSANEX.Core.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Journals;

public class IndicatorValidationRecordJournalGridModel :
  IIdContainer,
  IModelWithId
{
  public long                      Id                           {get; set;}
  public Guid                      DriverIdentifier             {get; set;}
  public int                       Channel                      {get; set;}
  public DateTimeOffset            StartDate                    {get; set;}
  public DateTimeOffset?           EndDate                      {get; set;}
  /// <summary>
  /// Stored as given; nothing in this type derives it from StartDate and EndDate.
  /// </summary>
  public TimeSpan?                 Duration                     {get; set;}
  public long?                     ProgramRecordId              {get; set;}
  public long?                     SubprogramRecordId           {get; set;}
  public decimal?                  ThresholdValue               {get; set;}
  public IdNameModel?              Indicator                    {get; set;}
  public IdNameModel?              ThresholdDescriptor          {get; set;}
  public IdNameModel?              WorkCenter                   {get; set;}
  public IdNameModel?              ControlProgramVersion        {get; set;}
  public IdNameModel?              Subprogram                   {get; set;}
  public IdNameModel?              ParameterSet                 {get; set;}
  public IdNameModel?              Parameter                    {get; set;}
}
