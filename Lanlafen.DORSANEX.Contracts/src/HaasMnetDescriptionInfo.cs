/*
 * Describes one data item by name, with its numeric representation and an array of variable
 * numbers.
 */
namespace Lanlafen.DORSANEX.Contracts;

public class HaasMnetDescriptionInfo
{
  public string Name { get; set; }

  public uint NumericRepresentation { get; set; }

  public int[] Variables { get; set; }
}
