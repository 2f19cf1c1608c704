using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.Emit;
using Lanlafen.DORSANEX.ConsoleCompiler.Contracts;
using Lanlafen.DORSANEX.IpcRoutine;

// Started by IpcRoutineSupervisor with the master's process id and the two pipe handles; compiles
// each CompilationAssets it receives and answers a CompilationOutcome, until the master goes away
// or it has been idle for the timeout.
await using var container = new IpcExecutorContainer<CompilationAssets, CompilationOutcome>(TimeSpan.FromMinutes(5));
await container.RunAsync(args, (assets, cancellationToken) => Task.FromResult(Compile(assets, cancellationToken)));

static CompilationOutcome Compile(CompilationAssets assets, CancellationToken cancellationToken)
{
  var compilation = CSharpCompilation.Create(
    assets.AssemblyName,
    assets.Sources.Select(source => CSharpSyntaxTree.ParseText(source, cancellationToken: cancellationToken)),
    assets.ReferencedLocations.Where(location => !string.IsNullOrEmpty(location)).Distinct()
      .Select(location => MetadataReference.CreateFromFile(location)),
    new CSharpCompilationOptions(OutputKind.DynamicallyLinkedLibrary, optimizationLevel: assets.OptimizationLevel));
  using var dll = new MemoryStream();
  using var pdb = new MemoryStream();
  var result = compilation.Emit(dll, pdb,
    options: new EmitOptions(debugInformationFormat: DebugInformationFormat.PortablePdb), cancellationToken: cancellationToken);
  string[] Messages(DiagnosticSeverity severity) =>
    result.Diagnostics.Where(diagnostic => diagnostic.Severity == severity).Select(diagnostic => diagnostic.ToString()).ToArray();
  return new CompilationOutcome(
    result.Success,
    Messages(DiagnosticSeverity.Error),
    Messages(DiagnosticSeverity.Warning),
    result.Success ? dll.ToArray() : [],
    result.Success ? pdb.ToArray() : []);
}
