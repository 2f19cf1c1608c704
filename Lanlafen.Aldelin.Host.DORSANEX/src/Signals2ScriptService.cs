/*
 * Compiles C# script source at runtime and creates script objects from the result.
 * InitCompileFileService must run first, because it fixes the set of loaded assemblies that
 * compilation references. Every later CreateInstanceAsync call compiles against that same
 * snapshot. Assemblies loaded from the scripts' temporary folder or from a "Signals2_Common" path
 * are excluded, so previously compiled script output is not referenced again.
 */
using System.IO.Compression;
using System.Reflection;
using System.Text;
using Microsoft.Extensions.Logging;
using Npgsql;
using Lanlafen.DORSANEX.Common;
using Lanlafen.DORSANEX.FileManager;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class Signals2ScriptService : ISignals2ScriptService
{
    /// <summary>
    /// Output folder passed to the compiler, and also the path fragment used to filter compiled
    /// script assemblies out of the reference set.
    /// </summary>
    public static readonly string TempFolder = "Signals2_Scripts";
    private readonly IServiceProvider serviceProvider;
    private readonly ILogger<Signals2ScriptService> logger;
    /// <summary>
    /// Null until InitCompileFileService runs; CreateInstanceAsync then fails on ToArray, and the
    /// error is logged and rethrown.
    /// </summary>
    private List<Assembly> assembliesForCompilation;
    private readonly ICompileService compileService;

    public void InitCompileFileService(Assembly commonScriptAssembly)
    {
        var assemblies = GetCurrentAssembliesExcepSignalsAssemblies();

        var allAssemblies = (commonScriptAssembly != null ? 
            assemblies.Concat(new[] 
                { commonScriptAssembly }) : 
            assemblies).ToList();

        // Just for temporary compatibility. Signals still doesn't scan this assemblies but we need them to be loaded for compilation.      
        EnsureAssembliesLoaded(allAssemblies, typeof(DorsanexFileManager).Assembly, typeof(ZipArchive).Assembly,typeof(ZipFileExtensions).Assembly, typeof(NpgsqlConnection).Assembly);
       
        assembliesForCompilation = allAssemblies;
    }

    /// <summary>
    /// Compares assemblies by reference and collects those from the list that are not already in
    /// existingAssemblies.
    /// </summary>
    private static void EnsureAssembliesLoaded(List<Assembly> existingAssemblies, params Assembly[] mustPresentNamesStartingWith)
    {
        var absentAssemblies = new List<Assembly>();

        foreach (var assemblyToCheck in mustPresentNamesStartingWith)
        {
            if (!existingAssemblies.Any(asm => asm == assemblyToCheck))
            {
                absentAssemblies.Add(assemblyToCheck);
            }
        }
    }

    /// <summary>
    /// Dynamic assemblies and those with an empty Location (loaded from memory) are dropped because
    /// they cannot be referenced by file.
    /// </summary>
    public static ICollection<Assembly> GetCurrentAssembliesExcepSignalsAssemblies()
    {
        return AppDomain.CurrentDomain
            .GetAssemblies()
            .Where(x => !x.IsDynamic && !string.IsNullOrEmpty(x.Location))
            .Where(x => !x.Location.Contains(TempFolder))
            .Where(x => !x.Location.Contains("Signals2_Common"))
            .ToList();
    }

    public Signals2ScriptService(IServiceProvider serviceProvider, ICompileService compileService,
        ILogger<Signals2ScriptService> logger)
    {
        this.serviceProvider = serviceProvider;
        this.compileService = compileService;
        this.logger = logger;
    }

    /// <summary>
    /// Decodes the script as UTF-8, compiles it, builds a T from the compiled result using the
    /// service provider, then stamps the given id on it.
    /// </summary>
    public async Task<T> CreateInstanceAsync<T>(byte[] script, long id) where T : class, ISignals2ScriptBase
    {
        try
        {
            var scriptStr = Encoding.UTF8.GetString(script);
            var res = InstanceCreator.CreateInstance<T>(
                await compileService.CompileAsync(TempFolder,
                    new[] { scriptStr }, assembliesForCompilation.ToArray()), serviceProvider);
            
            res.Id = id;
            return res;
        }
        catch (Exception e)
        {
            logger?.LogError(e, "Error");
            // The bare throw rethrows the original exception with its stack trace after logging.
            throw;
        }
    }
}
