/*
 * Positional record carrying hover text for the span given by Start and Length, together with a
 * version number.
 */
namespace Lanlafen.DORSANEX.CSharpIntelliSense;

public sealed record ScriptHover(
  int Version,
  int Start,
  int Length,
  string Text);
