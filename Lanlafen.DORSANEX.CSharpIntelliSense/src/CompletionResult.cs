using System;
using System.Collections.Generic;
using Microsoft.CodeAnalysis.Completion;

namespace Lanlafen.DORSANEX.CSharpIntelliSense;

/// <summary>
/// One completion list kept in a session, so a resolve request can find its item by list id and index.
/// </summary>
internal sealed class CompletionResult
{
  public CompletionResult(IReadOnlyList<CompletionItem> items)
  {
    Items = items;
  }

  public Guid Id { get; } = Guid.NewGuid();

  public IReadOnlyList<CompletionItem> Items { get; }
}
