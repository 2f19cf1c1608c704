/*
 * Names the three kinds of difference a diff can report.
 */
namespace Lanlafen.DORSANEX.DorsanexClient
{
  public enum DiffOperation
  {
    Extra, 
    Missed, 
    Changed
  }
}
