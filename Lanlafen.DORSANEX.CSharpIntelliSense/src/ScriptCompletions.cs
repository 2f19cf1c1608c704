/*
 * Positional record grouping completion items under a Guid list id and a version; its equality
 * checks the Items array by reference.
 */
using System;

namespace Lanlafen.DORSANEX.CSharpIntelliSense;

public sealed record ScriptCompletions(
  int Version,
  Guid ListId,
  ScriptCompletionItem[] Items);
