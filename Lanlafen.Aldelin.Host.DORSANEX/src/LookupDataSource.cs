/*
 * Pairs a lookup key of any type with the text shown for it.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class LookupDataSource
  {
    public LookupDataSource(object key, string value)
    {
      Key = key;
      Value = value;
    }

    public object Key { get; set; }
    public string Value { get; set; }
  }
}
