/*
 * Positional record pairing a parameter label with its documentation; record equality compares
 * both strings by their value.
 */
namespace Lanlafen.DORSANEX.CSharpIntelliSense;

public sealed record ScriptParameter(
  string Label,
  string Documentation);
