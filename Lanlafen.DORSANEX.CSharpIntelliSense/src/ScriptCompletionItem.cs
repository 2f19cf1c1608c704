/*
 * Positional record for one completion entry, with its label and text fields, a span given by
 * Start and Length, and an ItemIndex.
 */
namespace Lanlafen.DORSANEX.CSharpIntelliSense;

public sealed record ScriptCompletionItem(
  string Label,
  string Kind,
  string SortText,
  string FilterText,
  string InsertText,
  int Start,
  int Length,
  int ItemIndex);
