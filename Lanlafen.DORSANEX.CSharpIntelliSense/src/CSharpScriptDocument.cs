/*
 * Wraps a Roslyn AdhocWorkspace that holds one C# library project with one document, built against
 * the supplied metadata references, so callers can read the current Document snapshot for
 * IntelliSense. The constructor creates the project and document at an initial version. Update
 * replaces the whole text and accepts only strictly increasing versions. All instances share one
 * lazily created MEF host, and Dispose releases the workspace.
 */
using System;
using System.Collections.Immutable;
using System.Linq;
using System.Reflection;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.Host.Mef;
using Microsoft.CodeAnalysis.Text;

namespace Lanlafen.DORSANEX.CSharpIntelliSense
{
  /// <summary>
  /// Represents a live Roslyn document for one DORSANEX C# script session.
  /// </summary>
  public sealed class CSharpScriptDocument: IDisposable
  {
    /// <summary>
    /// Adds the completion service assembly and the C# workspaces and features assemblies to the
    /// default MEF assemblies so C# language services are available; Distinct drops any already in
    /// the default set, and the host is built once, on first use.
    /// </summary>
    private static readonly Lazy<MefHostServices> Host =
      new(() => MefHostServices.Create(MefHostServices.DefaultAssemblies
        .Concat(new[] {
          typeof(Microsoft.CodeAnalysis.Completion.CompletionService).Assembly,
          Assembly.Load("Microsoft.CodeAnalysis.CSharp.Workspaces"),
          Assembly.Load("Microsoft.CodeAnalysis.CSharp.Features")
        }).Distinct()));

    private readonly AdhocWorkspace workspace;
    private readonly DocumentId documentId;

    /// <summary>
    /// Gets the latest document version.
    /// </summary>
    public int Version { get; private set; }

    /// <summary>
    /// Gets the current Roslyn document snapshot.
    /// </summary>
    public Document Snapshot => workspace.CurrentSolution.GetDocument(documentId)!;

    /// <summary>
    /// Updates document source and version.
    /// </summary>
    public void Update(string code, int version)
    {
      // With Version at 3, an update to 3 or 2 throws and 4 succeeds.
      if (version <= Version)
        throw new ArgumentException("The document version must increase.", nameof(version));
      var solution = workspace.CurrentSolution.WithDocumentText(documentId, SourceText.From(code));
      if (!workspace.TryApplyChanges(solution))
        throw new InvalidOperationException("Unable to update the IntelliSense document.");
      // Set only after the change is applied, so a failed apply keeps the old text and version
      // together.
      Version = version;
    }

    /// <inheritdoc/>
    public void Dispose() => workspace.Dispose();

    /// <summary>
    /// Initializes a new instance of the <see cref="CSharpScriptDocument"/> class.
    /// </summary>
    public CSharpScriptDocument(AssemblyReferenceProvider references, string code, int version)
    {
      workspace = new AdhocWorkspace(Host.Value, workspaceKind: "Custom");
      try {
        var projectId = ProjectId.CreateNewId();
        documentId = DocumentId.CreateNewId(projectId);
        var projectInfo = ProjectInfo.Create(
          projectId,
          VersionStamp.Create(),
          name: "Script",
          assemblyName: "Script",
          language: LanguageNames.CSharp,
          compilationOptions: new CSharpCompilationOptions(OutputKind.DynamicallyLinkedLibrary)
            .WithAssemblyIdentityComparer(AssemblyIdentityComparer.Default),
          parseOptions: new CSharpParseOptions(LanguageVersion.Latest),
          metadataReferences: references.References);
        var solution = workspace.CurrentSolution
          .AddProject(projectInfo)
          .AddDocument(documentId, "Script.cs", SourceText.From(code));
        if (!workspace.TryApplyChanges(solution))
          throw new InvalidOperationException("Unable to create the IntelliSense document.");
        Version = version;
      }
      catch {
        // A constructor that throws leaves the caller no instance to dispose, so the workspace is
        // released here before rethrowing.
        workspace.Dispose();
        throw;
      }
    }
  }
}
