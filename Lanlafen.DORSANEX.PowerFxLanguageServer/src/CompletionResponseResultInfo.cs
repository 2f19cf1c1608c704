/*
 * Reduces a response's result to one flag: whether it holds no completion items.
 */
namespace Lanlafen.DORSANEX.PowerFxLanguageServer;

public sealed class CompletionResponseResultInfo
{
  public bool IsEmptyCompletionResult { get; init; }
}
