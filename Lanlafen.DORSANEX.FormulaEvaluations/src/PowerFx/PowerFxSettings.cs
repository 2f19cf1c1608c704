/*
 * Shared Power Fx parser settings, fixed to the invariant culture so parsing ignores the machine
 * locale.
 */
using System.Globalization;
using Microsoft.PowerFx;

namespace Lanlafen.DORSANEX.FormulaEvaluations.PowerFx;

public static class PowerFxSettings
{
  public static ParserOptions CreateParserOptions()
    => new() { Culture = Culture };

  public static CultureInfo Culture { get; } = CultureInfo.InvariantCulture;
}
