/*
 * Positional record holding a version, an array of text edits and a description; its value
 * equality checks the Edits array by reference, not by its contents.
 */
namespace Lanlafen.DORSANEX.CSharpIntelliSense;

public sealed record ScriptCompletionDetails(
  int Version,
  ScriptTextEdit[] Edits,
  string Description);
