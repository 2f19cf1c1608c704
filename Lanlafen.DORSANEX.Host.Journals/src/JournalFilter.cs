/*
 * Carries journal query criteria. Both required time bounds must be set in every object
 * initializer, while item ids and grid options may stay null.
 */
using DORSANEX.Core.Grid;

namespace Lanlafen.DORSANEX.Host.Journals;

public class JournalFilter
{
  public long[]?               ItemIds                    { get; set; }
  public required DateTimeOffset                           DateTimeFrom      {get; set;}
  public required DateTimeOffset                           DateTimeUntil     {get; set;}
  public GridRequestOptions?   GridOptions                { get; set; }
}
