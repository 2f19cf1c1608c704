using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.CodeAnalysis;

namespace Lanlafen.DORSANEX.CSharpIntelliSense;

/// <summary>
/// Metadata references a script document compiles against, taken from loaded assemblies.
/// </summary>
public sealed class AssemblyReferenceProvider
{
  public AssemblyReferenceProvider(IEnumerable<Assembly> assemblies)
  {
    // Dynamic and in-memory assemblies have no file to read metadata from.
    References = assemblies
      .Where(assembly => !assembly.IsDynamic && !string.IsNullOrEmpty(assembly.Location))
      .Select(assembly => (MetadataReference)MetadataReference.CreateFromFile(assembly.Location))
      .ToArray();
  }

  public IReadOnlyList<MetadataReference> References { get; }
}
