/*
 * Declares one operation mapping a string to its localized form.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX.Excel {
  public interface IRenamer
  {
    string GetLocalizedValue(string s);
  }
}
