/*
 * Answers editor requests for a C# script (completions, completion details, diagnostics, hover
 * text and signature help) against a Roslyn document kept per user session. Every public operation
 * goes through AnalyzeAsync, which runs inside the workspace manager for the given user and
 * session. It rejects a request whose version differs from the script's current version, checks
 * the position, then runs an operation-specific callback on the session's document snapshot.
 * CompleteAsync stores its completion list in the session context, so ResolveAsync only succeeds
 * after a completion for the same session has been made.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.Completion;
using Microsoft.CodeAnalysis.CSharp.Syntax;
using Microsoft.CodeAnalysis.QuickInfo;
using Microsoft.CodeAnalysis.Text;

namespace Lanlafen.DORSANEX.CSharpIntelliSense
{
  public sealed class CSharpIntelliSenseService
  {
    /// <summary>
    /// Source of the per-session context and document snapshot; every request runs through its
    /// ExecuteAsync.
    /// </summary>
    private readonly RoslynWorkspaceManager workspaces;

    public CSharpIntelliSenseService(RoslynWorkspaceManager workspaces)
    {
      this.workspaces = workspaces;
    }

    public Task<IntelliSenseResponse<ScriptCompletions>> CompleteAsync(string userSid, AnalyzeScriptRequest request, CancellationToken cancellationToken)
    {
      return AnalyzeAsync(userSid, request, async (context, document, operationToken) => {
        var completions = await GetCompletionsAsync(document, request.Position, operationToken);
        var completionList = new CompletionResult(completions);
        // Stored so ResolveAsync can match the list id and item index later; a newer completion
        // replaces it, and resolve requests for the old list then get VersionConflict.
        context.Completions = completionList;
        // The index is the item's position in the stored list and is what clients send back as
        // ItemIndex. The label joins prefix, display text and suffix (for example "" + "Add" +
        // "<>" gives "Add<>"), and the kind is the first tag, or "Text" when there are none.
        var array = completions.Select((item, index) => new ScriptCompletionItem(
          item.DisplayTextPrefix + item.DisplayText + item.DisplayTextSuffix,
          item.Tags.FirstOrDefault() ?? "Text",
          item.SortText,
          item.FilterText,
          item.DisplayText,
          item.Span.Start,
          item.Span.Length,
          index)).ToArray();
        return new IntelliSenseResponse<ScriptCompletions>(IntelliSenseStatus.Success, new ScriptCompletions(request.Version, completionList.Id, array));
      }, cancellationToken);
    }

    public Task<IntelliSenseResponse<ScriptCompletionDetails>> ResolveAsync(string userSid, ResolveCompletionRequest request, CancellationToken cancellationToken)
    {
      // Position 0 always passes the range check, since resolving needs no cursor; the version
      // check still applies.
      return AnalyzeAsync(userSid, new AnalyzeScriptRequest(request.SessionId, request.Version, 0), async (context, document, operationToken) => {
        var completionList = context.Completions;
        // A missing list, a different list id or an index outside the list is reported as
        // VersionConflict; for a five-item list, index 5 fails.
        if (completionList is null || completionList.Id != request.ListId || request.ItemIndex < 0 || request.ItemIndex >= completionList.Items.Count) {
          return new IntelliSenseResponse<ScriptCompletionDetails>(IntelliSenseStatus.VersionConflict, null);
        }
        var item = completionList.Items[request.ItemIndex];
        var completionService = CompletionService.GetService(document);
        // Edits are returned as start, length and replacement text against the current snapshot,
        // with a null replacement sent as empty text.
        var change = await GetCompletionChangeAsync(document, item, operationToken);
        var description = await completionService.GetDescriptionAsync(document, item, operationToken);
        var edits = change.TextChanges.Select(edit => new ScriptTextEdit(edit.Span.Start, edit.Span.Length, edit.NewText ?? string.Empty)).ToArray();
        var text = description?.Text ?? string.Empty;
        return new IntelliSenseResponse<ScriptCompletionDetails>(IntelliSenseStatus.Success, new ScriptCompletionDetails(request.Version, edits, text));
      }, cancellationToken);
    }

    public Task<IntelliSenseResponse<ScriptDiagnostics>> DiagnoseAsync(string userSid, AnalyzeScriptRequest request, CancellationToken cancellationToken)
    {
      return AnalyzeAsync(userSid, request, async (_, document, operationToken) => {
        var diagnostics = await GetDiagnosticsAsync(document, operationToken);
        var tree = await document.GetSyntaxTreeAsync(operationToken);
        // Keeps only diagnostics located in this script's own syntax tree, so entries from other
        // trees or without a source tree are dropped, and only Error or Warning severity.
        var array = diagnostics
          .Where(item => ReferenceEquals(item.Location.SourceTree, tree) && (item.Severity == DiagnosticSeverity.Error || item.Severity == DiagnosticSeverity.Warning))
          .Select(item => new ScriptDiagnostic(item.Id, item.Severity.ToString(), item.GetMessage(), item.Location.SourceSpan.Start, item.Location.SourceSpan.Length))
          .ToArray();
        return new IntelliSenseResponse<ScriptDiagnostics>(IntelliSenseStatus.Success, new ScriptDiagnostics(request.Version, array));
      }, cancellationToken);
    }

    public Task<IntelliSenseResponse<ScriptHover>> HoverAsync(string userSid, AnalyzeScriptRequest request, CancellationToken cancellationToken)
    {
      return AnalyzeAsync(userSid, request, async (_, document, operationToken) => {
        var quickInfo = await GetQuickInfoAsync(document, request.Position, operationToken);
        // No quick info still counts as Success, with a null payload. Each section's tagged parts
        // are concatenated, and sections are separated by a blank line.
        var result = quickInfo is null
          ? null
          : new ScriptHover(
            request.Version,
            quickInfo.Span.Start,
            quickInfo.Span.Length,
            string.Join("\n\n", quickInfo.Sections.Select(section => string.Concat(section.TaggedParts.Select(part => part.Text)))));
        return new IntelliSenseResponse<ScriptHover>(IntelliSenseStatus.Success, result);
      }, cancellationToken);
    }

    public Task<IntelliSenseResponse<ScriptSignatureHelp>> SignatureAsync(string userSid, AnalyzeScriptRequest request, CancellationToken cancellationToken)
    {
      return AnalyzeAsync(userSid, request, async (context, document, operationToken) => {
        var root = await document.GetSyntaxRootAsync(operationToken);
        var model = await document.GetSemanticModelAsync(operationToken);
        // The token lookup below reads Position - 1, so position 0 cannot be inside any argument
        // list.
        if (root is null || model is null || request.Position == 0) {
          return new IntelliSenseResponse<ScriptSignatureHelp>(IntelliSenseStatus.Success, null);
        }
        // Starts at the token just before the cursor and takes the innermost argument list whose
        // open parenthesis ends at or before the cursor and whose close parenthesis is missing or
        // starts at or after it. In "M(a)" a cursor right after ")" is excluded.
        var argumentList = root.FindToken(request.Position - 1).Parent?.AncestorsAndSelf().OfType<ArgumentListSyntax>().FirstOrDefault(list =>
          list.OpenParenToken.Span.End <= request.Position && (list.CloseParenToken.IsMissing || request.Position <= list.CloseParenToken.SpanStart));
        if (argumentList?.Parent is not { } invocation) {
          return new IntelliSenseResponse<ScriptSignatureHelp>(IntelliSenseStatus.Success, null);
        }
        var info = model.GetSymbolInfo(invocation, operationToken);
        // Invocations offer every method in the called member group, and object creations offer
        // the created type's instance constructors; any other owner of the argument list yields
        // nothing here and relies on the fallbacks below.
        var candidates = (invocation switch {
          InvocationExpressionSyntax invocationSyntax => model.GetMemberGroup(invocationSyntax.Expression, operationToken).OfType<IMethodSymbol>(),
          ObjectCreationExpressionSyntax creationSyntax => model.GetTypeInfo(creationSyntax, operationToken).Type is INamedTypeSymbol type ? type.InstanceConstructors.AsEnumerable() : Array.Empty<IMethodSymbol>(),
          _ => Array.Empty<IMethodSymbol>()
        }).ToArray();
        // Falls back first to overload-resolution candidates, which fill when binding fails, then
        // to the single bound method.
        if (candidates.Length == 0) {
          candidates = info.CandidateSymbols.OfType<IMethodSymbol>().ToArray();
        }
        if (candidates.Length == 0 && info.Symbol is IMethodSymbol methodSymbol) {
          candidates = new[] { methodSymbol };
        }
        if (candidates.Length == 0) {
          return new IntelliSenseResponse<ScriptSignatureHelp>(IntelliSenseStatus.Success, null);
        }
        // The active parameter is the number of commas before the cursor: in "M(1, 2" with the
        // cursor at the end it is 1.
        var activeParameter = argumentList.Arguments.GetSeparators().Count(comma => comma.SpanStart < request.Position);
        // Prefers the overload the compiler bound; otherwise the first one with more parameters
        // than the active index or ending in a params array; otherwise index 0.
        var selectedIndex = Array.FindIndex(candidates, method => SymbolEqualityComparer.Default.Equals(method, info.Symbol));
        if (selectedIndex < 0) {
          selectedIndex = Array.FindIndex(candidates, method => method.Parameters.Length > activeParameter || method.Parameters.LastOrDefault()?.IsParams == true);
        }
        selectedIndex = Math.Max(0, selectedIndex);
        var selected = candidates[selectedIndex];
        // A named argument at the cursor's slot redirects the highlight to that parameter's
        // position, so in "M(1, y: 2)" the highlight moves to y's index in the selected overload
        // if it declares y.
        var argumentName = argumentList.Arguments.ElementAtOrDefault(activeParameter)?.NameColon?.Name.Identifier.ValueText;
        if (argumentName is not null) {
          var namedIndex = Array.FindIndex(selected.Parameters.ToArray(), parameter => parameter.Name == argumentName);
          if (namedIndex >= 0) {
            activeParameter = namedIndex;
          }
        }
        // Extra arguments all map to a trailing params array: for M(int a, params int[] b) with
        // three commas, 3 is clamped to 1.
        if (selected.Parameters.LastOrDefault()?.IsParams == true) {
          activeParameter = Math.Min(activeParameter, selected.Parameters.Length - 1);
        }
        var signatures = candidates.Select(method => {
          // Unparseable or absent documentation leaves the summary and every parameter text empty.
          var documentationXml = method.GetDocumentationCommentXml(null, false, operationToken);
          var documentation = ParseDocumentation(documentationXml);
          return new ScriptSignature(
            method.ToDisplayString(SymbolDisplayFormat.MinimallyQualifiedFormat),
            documentation?.Element("summary")?.Value.Trim() ?? string.Empty,
            method.Parameters.Select(parameter => {
              // Parameter text comes from the first param element whose name attribute equals the
              // parameter name.
              var parameterXml = documentation?.Elements("param").FirstOrDefault(element => (string?)element.Attribute("name") == parameter.Name)?.Value.Trim();
              return new ScriptParameter(
                parameter.ToDisplayString(SymbolDisplayFormat.MinimallyQualifiedFormat),
                parameterXml ?? string.Empty);
            }).ToArray());
        }).ToArray();
        // selectedIndex indexes into signatures and activeParameter into that signature's
        // parameters.
        return new IntelliSenseResponse<ScriptSignatureHelp>(IntelliSenseStatus.Success, new ScriptSignatureHelp(request.Version, signatures, selectedIndex, activeParameter));
      }, cancellationToken);
    }

    private static async Task<IReadOnlyList<CompletionItem>> GetCompletionsAsync(Document snapshot, int position, CancellationToken cancellationToken)
    {
      // Throws when the document's language provides no completion service.
      var service = CompletionService.GetService(snapshot) ?? throw new InvalidOperationException("C# completion services are unavailable.");
      var completions = await service.GetCompletionsAsync(snapshot, position, cancellationToken: cancellationToken);
      // A null completion result becomes an empty list, which still gets a stored list and an id.
      return completions?.ItemsList ?? Array.Empty<CompletionItem>();
    }

    private static async Task<CompletionChange> GetCompletionChangeAsync(Document snapshot, CompletionItem item, CancellationToken cancellationToken)
    {
      var service = CompletionService.GetService(snapshot) ?? throw new InvalidOperationException("C# completion services are unavailable.");
      return await service.GetChangeAsync(snapshot, item, null, cancellationToken);
    }

    private static async Task<QuickInfoItem?> GetQuickInfoAsync(Document snapshot, int position, CancellationToken cancellationToken)
    {
      var service = QuickInfoService.GetService(snapshot) ?? throw new InvalidOperationException("C# quick info services are unavailable.");
      return await service.GetQuickInfoAsync(snapshot, position, cancellationToken);
    }

    private static async Task<System.Collections.Immutable.ImmutableArray<Diagnostic>> GetDiagnosticsAsync(Document snapshot, CancellationToken cancellationToken)
    {
      // Diagnostics cover the whole project compilation; DiagnoseAsync narrows them to the
      // script's tree.
      var compilation = await snapshot.Project.GetCompilationAsync(cancellationToken) ?? throw new InvalidOperationException("The script compilation is unavailable.");
      return compilation.GetDiagnostics(cancellationToken);
    }

    private Task<IntelliSenseResponse<T>> AnalyzeAsync<T>(string userSid, AnalyzeScriptRequest request, Func<SessionContext, Document, CancellationToken, Task<IntelliSenseResponse<T>>> action, CancellationToken cancellationToken)
      where T : class
    {
      return workspaces.ExecuteAsync(userSid, request.SessionId, async (context, operationToken) => {
        // Checked before the document is read, so a stale request never sees a newer snapshot and
        // gets VersionConflict with a null payload.
        if (context.Script.Version != request.Version) {
          return new IntelliSenseResponse<T>(IntelliSenseStatus.VersionConflict, null);
        }
        var document = context.Script.Snapshot;
        var text = await document.GetTextAsync(operationToken);
        // Valid positions run from 0 to the text length inclusive, so a cursor at the very end is
        // allowed; anything outside throws rather than returning a status.
        if (request.Position < 0 || request.Position > text.Length) {
          throw new IndexOutOfRangeException(nameof(request.Position));
        }
        return await action(context, document, operationToken);
      }, cancellationToken);
    }

    /// <summary>
    /// Returns the root element of a documentation comment, or null when the text is empty,
    /// whitespace or not well-formed XML.
    /// </summary>
    private static XElement? ParseDocumentation(string? xml)
    {
      if (string.IsNullOrWhiteSpace(xml)) {
        return null;
      }
      try {
        return XElement.Parse(xml);
      }
      catch (System.Xml.XmlException) {
        return null;
      }
    }
  }
}
