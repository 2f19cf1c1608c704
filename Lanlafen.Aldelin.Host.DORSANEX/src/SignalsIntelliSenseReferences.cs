/*
 * Builds, on first use, the set of assemblies that script IntelliSense can see. It starts from the
 * assembly defining Signals2TriggerBase and follows references recursively. References that cannot
 * be found or loaded are logged and left out, and do not stop the walk.
 */
using System.Reflection;
using Microsoft.Extensions.Logging;
using Lanlafen.DORSANEX.CSharpIntelliSense;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Full transitive reference closure for IntelliSense documents.
/// </summary>
public sealed class SignalsIntelliSenseReferences
{
    private readonly Lazy<AssemblyReferenceProvider> references;
    private readonly ILogger<SignalsIntelliSenseReferences> logger;

    /// <summary>
    /// Gets the reference provider lazily, on the first IntelliSense request rather than at registration.
    /// </summary>
    /// <returns>References for Signal scripts and their dependencies.</returns>
    public AssemblyReferenceProvider Get() => references.Value;

    /// <summary>
    /// Depth-first walk keyed by FullName, compared case-insensitively. TryAdd failing means the
    /// assembly was already visited, which both removes duplicates and stops reference cycles.
    /// </summary>
    private void Add(Assembly assembly, Dictionary<string, Assembly> assemblies)
    {
        if (!assemblies.TryAdd(assembly.FullName, assembly)) {
            return;
        }

        foreach (var name in assembly.GetReferencedAssemblies())
            try {
                Add(Assembly.Load(name), assemblies);
            }
            catch (Exception exception) when (exception is FileNotFoundException or FileLoadException) {
                // Only missing or unloadable references are tolerated; any other exception ends
                // the walk and escapes through the Lazy.
                logger.LogDebug(exception, "Optional IntelliSense reference {AssemblyName} is unavailable", name.Name);
            }
    }

    public SignalsIntelliSenseReferences(ILogger<SignalsIntelliSenseReferences> logger)
    {
        this.logger = logger;
        // The Lazy's default thread-safe mode runs this factory once, even when several requests
        // arrive together.
        references = new(() => {
            var assemblies = new Dictionary<string, Assembly>(StringComparer.OrdinalIgnoreCase);
            Add(typeof(Signals2TriggerBase).Assembly, assemblies);
            return new(assemblies.Values);
        });
    }
}
