/*
 * Carries the request id, document URI and blank-expression flag that completion injection needs.
 */
namespace Lanlafen.DORSANEX.PowerFxLanguageServer;

public sealed record CompletionRequestInfo(
  JsonRpcId RequestId,
  string DocumentUri,
  bool IsEmptyExpression
);
