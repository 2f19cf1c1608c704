/*
 * Compiles C# script source at run time and returns an instance of the requested script type.
 * InitCompileFileService first builds the reference list from the assemblies loaded in the app
 * domain, plus an optional common script assembly. CreateInstanceAsync then decodes the script
 * bytes, compiles them against that list through the compile service, and creates the instance
 * with the service provider.
 */
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Npgsql;
using Lanlafen.DORSANEX.Common;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class Signals2ScriptService : ISignals2ScriptService
{
    /// <summary>
    /// Folder name handed to the compiler; assemblies whose location contains it are left out of
    /// the reference list.
    /// </summary>
    public static readonly string TempFolder = "Signals2_Scripts";
    
    private readonly IServiceProvider serviceProvider;
    private readonly ILogger<Signals2ScriptService> logger;
    /// <summary>
    /// Null until InitCompileFileService runs, so that method must be called before
    /// CreateInstanceAsync.
    /// </summary>
    private List<Assembly> assembliesForCompilation;
    private readonly ICompileService compileService;

    public void InitCompileFileService(Assembly commonScriptAssembly)
    {
        var existingAssemblies = GetCurrentAssembliesExcepSignalsAssemblies();
        var allAssemblies = (commonScriptAssembly == null ? existingAssemblies : existingAssemblies.Concat(new[] {commonScriptAssembly})).ToList();
        
        EnsureAssembliesLoaded(allAssemblies, 
            typeof(DorsanexFileManager).Assembly, 
            typeof(ZipArchive).Assembly, 
            typeof(ZipFileExtensions).Assembly, 
            typeof(NpgsqlConnection).Assembly
        );
        assembliesForCompilation = allAssemblies;
    }
    
    private static void EnsureAssembliesLoaded(List<Assembly> existingAssemblies, params Assembly[] mustPresentNamesStartingWith)
    {
        var toLoad = new List<Assembly>();
        foreach (var assemblyToCheck in mustPresentNamesStartingWith)
        {
            var anyExists = existingAssemblies.Any(asm => asm == assemblyToCheck);
            if (!anyExists)
            {
                toLoad.Add(assemblyToCheck);
            }
        }
    }

    public static ICollection<Assembly> GetCurrentAssembliesExcepSignalsAssemblies()
    {
        // Drops dynamic assemblies and ones without a file location, as well as compiled scripts
        // and anything loaded from a Signals2_Common path.
        return AppDomain.CurrentDomain.GetAssemblies()
            .Where(x => !x.IsDynamic && !string.IsNullOrEmpty(x.Location))
            .Where(x => !x.Location.Contains(TempFolder))
            .Where(x => !x.Location.Contains("Signals2_Common"))
            .ToList();
    }

    public async Task<T> CreateInstanceAsync<T>(byte[] script, long id) where T : class, ISignals2ScriptBase
    {
        try
        {
            var code = Encoding.UTF8.GetString(script);
            var result = InstanceCreator.CreateInstance<T>(
                await compileService.CompileAsync(TempFolder, new[] {code}, assembliesForCompilation.ToArray()), serviceProvider);
            // The caller's id is assigned after creation, overwriting whatever the script set.
            result.Id = id;
            return result;
        }
        catch (Exception e)
        {
            logger?.LogError(e, "Error");
            // A bare throw rethrows after logging and keeps the original stack trace.
            throw;
        }
    }

    public Signals2ScriptService(IServiceProvider serviceProvider, ICompileService compileService,
        ILogger<Signals2ScriptService> logger)
    {
        this.serviceProvider = serviceProvider;
        this.compileService  = compileService;
        this.logger          = logger;
    }
}
