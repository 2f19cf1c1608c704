using System;

namespace Lanlafen.DORSANEX.CSharpIntelliSense
{
  /// <summary>
  /// Requests document creation.
  /// </summary>
  /// <param name="Code">Initial C# source.</param>
  /// <param name="Version">Initial document version.</param>
  public sealed record OpenScriptRequest(string Code, int Version);

  /// <summary>
  /// Requests a document update.
  /// </summary>
  /// <param name="SessionId">Script session identifier.</param>
  /// <param name="Code">Updated C# source.</param>
  /// <param name="Version">New document version.</param>
  public sealed record UpdateScriptRequest(Guid SessionId, string Code, int Version);

  /// <summary>
  /// Requests IntelliSense details at a document version.
  /// </summary>
  /// <param name="SessionId">Script session identifier.</param>
  /// <param name="Version">Expected document version.</param>
  /// <param name="Position">Zero-based cursor position.</param>
  public sealed record AnalyzeScriptRequest(Guid SessionId, int Version, int Position = 0);

  /// <summary>
  /// Resolves one retained Roslyn completion item.
  /// </summary>
  /// <param name="SessionId">Script session identifier.</param>
  /// <param name="Version">Expected document version.</param>
  /// <param name="ListId">Completion list identifier.</param>
  /// <param name="ItemIndex">Item index within the completion list.</param>
  public sealed record ResolveCompletionRequest(Guid SessionId, int Version, Guid ListId, int ItemIndex);

  /// <summary>
  /// Identifies an opened or recovered IntelliSense session.
  /// </summary>
  public sealed record ScriptSessionInfo(Guid SessionId, int Version, IntelliSenseStatus Status);

  /// <summary>
  /// Represents a text replacement produced by a Roslyn provider.
  /// </summary>
  public sealed record ScriptTextEdit(int Start, int Length, string NewText);
}
