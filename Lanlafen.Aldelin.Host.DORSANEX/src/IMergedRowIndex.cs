/*
 * Exposes a merged row index and an optional second-level index.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public interface IMergedRowIndex
  {
    long MergedRowIndex { get; }
    long? MergedRowIndexLevel2 { get; }
  }
}
