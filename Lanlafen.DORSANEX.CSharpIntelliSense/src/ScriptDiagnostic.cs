/*
 * Positional record for one diagnostic, with its code, severity and message as strings, plus a
 * span given by Start and Length.
 */
namespace Lanlafen.DORSANEX.CSharpIntelliSense;

public sealed record ScriptDiagnostic(
  string Code,
  string Severity,
  string Message,
  int Start,
  int Length);
