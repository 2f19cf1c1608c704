/*
 * Positional record wrapping a version and an array of diagnostics; its value equality checks the
 * array reference, not the elements in it.
 */
namespace Lanlafen.DORSANEX.CSharpIntelliSense;

public sealed record ScriptDiagnostics(
  int Version,
  ScriptDiagnostic[] Items);
