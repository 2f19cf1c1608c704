/*
 * Adds known variable names to empty completion results from the Power Fx language server.
 * TryParseCompletionRequest extracts a completion request's id and whether the document URI's
 * expression query value is blank. After the server replies, InjectVariableNamesIfEmpty looks in
 * the outbound list for the response with that id. If that response is missing or has no items,
 * the method replaces it or appends a response listing the quoted names. Messages are matched by
 * parsing each one into a probe that keeps only its id and whether its result is empty.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Extensions.Primitives;

namespace Lanlafen.DORSANEX.PowerFxLanguageServer;

public static class LspRequestUtil
{
  private static readonly JsonSerializerOptions JsonOptions = new(JsonSerializerDefaults.Web)
  {
    Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
  };

  /// <summary>
  /// Example: [" a ","a","",null,"b"] gives ["a","b"]; blank input, JSON null, malformed JSON or a
  /// non-array all give an empty array.
  /// </summary>
  public static string[] ParseStringArray(string json)
  {
    if (string.IsNullOrWhiteSpace(json))
      return Array.Empty<string>();

    try
    {
      var variableNames = JsonSerializer.Deserialize<string[]>(json, JsonOptions) ?? Array.Empty<string>();

      return variableNames
        .Where(x => !string.IsNullOrWhiteSpace(x))
        .Select(x => x.Trim())
        .Distinct(StringComparer.Ordinal)
        .ToArray();
    }
    catch (JsonException) {
      return Array.Empty<string>();
    }
    catch (NotSupportedException) {
      return Array.Empty<string>();
    }
  }

  public static CompletionRequestInfo? TryParseCompletionRequest(string body)
  {
    // Malformed JSON throws here and the literal null throws below; PowerFxRequestService logs
    // either and carries on without injection.
    var request = JsonSerializer.Deserialize<JsonRpcRequestDto>(body, JsonOptions);
    if (request == null)
      throw new Exception("Failed to deserialize JsonRpcRequestDto from " + body);

    if (!string.Equals(request.Method, "textDocument/completion", StringComparison.Ordinal))
      return null;

    var id = request.Id;
    var documentUri = request.Params?.TextDocument?.Uri;

    if (id == null || string.IsNullOrWhiteSpace(documentUri))
      return null;

    // A missing expression key also yields null and counts as empty; for example, a URI ending in
    // &expression= gives IsEmptyExpression true.
    var expression = GetExpressionFromDocumentUri(documentUri);
    var isEmptyExpression = string.IsNullOrWhiteSpace(expression);

    return new CompletionRequestInfo(id, documentUri, isEmptyExpression);
  }

  public static void InjectVariableNamesIfEmpty(string[] knownVariableNames, List<string> outboundMessages, CompletionRequestInfo completionRequest)
  {
    if (knownVariableNames.Length == 0) return;
    // Nothing is injected when the server already answered this id with items.
    if (!ShouldInjectVariableNames(outboundMessages, completionRequest.RequestId))
      return;

    var completionResponse = BuildCompletionResponse(completionRequest.RequestId, knownVariableNames);
    var completionResponseInjected = false;

    // Only the first message with a matching id is replaced; if no message matches, the response
    // is appended.
    for (var i = 0; i < outboundMessages.Count; i++)
    {
      if (!IsCompletionResponseForId(outboundMessages[i], completionRequest.RequestId))
        continue;

      outboundMessages[i] = completionResponse;
      completionResponseInjected = true;
      break;
    }

    if (!completionResponseInjected)
      outboundMessages.Add(completionResponse);
  }

  public static Dictionary<string, StringValues> ParseQuery(string documentUri)
  {
    // new Uri throws UriFormatException for relative or malformed URIs; the Query value keeps its
    // leading ?, which QueryHelpers accepts.
    var uri = new Uri(documentUri);

    return QueryHelpers.ParseQuery(uri.Query);
  }

  /// <summary>
  /// Repeated keys come back joined by commas through StringValues.ToString; a missing key gives
  /// null.
  /// </summary>
  public static string? GetQueryValue(Dictionary<string, StringValues> query, string key) =>
    query.TryGetValue(key, out var values) ? values.ToString() : null;

  private static string? GetExpressionFromDocumentUri(string documentUri) => GetQueryValue(ParseQuery(documentUri), "expression");

  private static bool IsCompletionResponseForId(string message, JsonRpcId requestId)
  {
    return TryParseResponse(message, out var response) && requestId.Equals(response.Id);
  }

  /// <summary>
  /// The first message answering this id decides. No result, such as an error-only reply, or an
  /// empty result allows injection, while items block it. If no message answers the id, injection
  /// is allowed as well.
  /// </summary>
  private static bool ShouldInjectVariableNames(List<string> outboundMessages, JsonRpcId requestId)
  {
    foreach (var message in outboundMessages)
    {
      if (!TryParseResponse(message, out var response) || !requestId.Equals(response.Id))
        continue;

      return response.Result == null || response.Result.IsEmptyCompletionResult;
    }

    return true;
  }

  /// <summary>
  /// Only JsonException is caught; a message that is the JSON literal null also yields false.
  /// </summary>
  private static bool TryParseResponse(string message, [NotNullWhen(true)] out CompletionResponseProbeDto? response)
  {
    try {
      response = JsonSerializer.Deserialize<CompletionResponseProbeDto>(message, JsonOptions);
    }
    catch (JsonException) {
      response = null;
    }
    return response != null;
  }

  /// <summary>
  /// Names are normalized again the same way as in GetNormalizedKnownVariableNames; for example,
  /// o'k becomes label and insertText 'o''k' with sortText 000_o'k.
  /// </summary>
  private static string BuildCompletionResponse(JsonRpcId requestId, IEnumerable<string> variableNames)
  {
    var completionItems = variableNames
      .Where(x => !string.IsNullOrWhiteSpace(x))
      .Select(x => x.Trim())
      .Distinct(StringComparer.Ordinal)
      .Select(x =>
      {
        var quotedName = PowerFxIdentifierFormatter.Quote(x);
        return new CompletionItemDto
        {
          Label = quotedName,
          Kind = 6, // CompletionItemKind.Variable
          InsertText = quotedName,
          SortText = "000_" + x, // ordinal sorting
        };
      })
      .ToArray();

    var completionResponse = new CompletionResponseDto
    {
      Id = requestId,
      Result = new CompletionResultDto
      {
        IsIncomplete = false,
        Items = completionItems,
      },
    };

    return JsonSerializer.Serialize(completionResponse, JsonOptions);
  }
}
