/*
 * A select item that also carries a string value.
 */
namespace Lanlafen.Aldelin.Host.Security
{
  public class ValueSelectItems : SelectItem
  {
    public string Value { get; set; }
  }
}
