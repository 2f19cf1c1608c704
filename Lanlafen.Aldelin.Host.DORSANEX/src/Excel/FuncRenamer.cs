/*
 * Adapts a caller-supplied delegate to IRenamer, so each GetLocalizedValue call just forwards its
 * string to that delegate.
 */
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX.Excel {
  public sealed class FuncRenamer: IRenamer
  {
    private readonly Func<string, string> rename;

    public string GetLocalizedValue(string s)
    {
      return rename(s);
    }

    public FuncRenamer(Func<string, string> rename)
    {
      this.rename = rename;
    }
  }
}
