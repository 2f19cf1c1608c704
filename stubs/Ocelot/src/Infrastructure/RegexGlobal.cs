// Stand-in for Ocelot's RegexGlobal: builds the regular expressions the route templates match with.
using System;
using System.Text.RegularExpressions;

namespace Ocelot.Infrastructure;

public static class RegexGlobal
{
  public static readonly TimeSpan DefaultMatchTimeout = TimeSpan.FromSeconds(1);

  public static Regex New(string pattern, RegexOptions options) =>
    new(pattern, options | RegexOptions.Compiled, DefaultMatchTimeout);
}
