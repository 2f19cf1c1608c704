/*
 * Compiles sets of source strings into assemblies through the injected compilation supervisor and
 * keeps each result in a disk cache per consumer. CompileAsync derives a folder name from the
 * sources and references, lets only one caller work on a folder at a time, and makes other callers
 * share that caller's task. CompileAndLoadAsync first asks TryGetFromDiskCache whether the stored
 * sources, dll, info file and error file still fit. If they don't, CompileInnerAsync clears the
 * folder, writes the sources, sends them with reference paths to the supervisor, and stores the
 * dll, the pdb and an info file. Errors are written to a file and thrown; warnings are written to
 * a file and logged.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using System.Threading.Tasks;
using DORSANEX.Core.Configuration;
using DORSANEX.Core.Services;
using Microsoft.CodeAnalysis;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Lanlafen.DORSANEX.ConsoleCompiler.Contracts;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.IpcRoutine;

namespace Lanlafen.DORSANEX.Common;

public static class CompileServiceCollectionExtensions 
{
    /// <summary>
    /// Registers one shared supervisor instance, created with the console compiler's name, and
    /// registers CompileService as the singleton ICompileService that receives it through its
    /// constructor.
    /// </summary>
    public static IServiceCollection AddCompileService(this IServiceCollection services) 
    {
        return services
            .AddSingleton(new IpcRoutineSupervisor<CompilationAssets, CompilationOutcome>("Lanlafen.DORSANEX.ConsoleCompiler", 1))
            .AddSingleton<ICompileService, CompileService>();
    }
}

/// <summary>
/// Compiles the bunch of sources into an assembly.
/// </summary>
public class CompileService : ICompileService
{
    /// <summary>
    /// Release optimisation is sent with every compilation request. The constant has the same name
    /// as the enum, so the right side needs the fully qualified name.
    /// </summary>
    private const OptimizationLevel OptimizationLevel = Microsoft.CodeAnalysis.OptimizationLevel.Release;
    /// <summary>
    /// Holds only compilations in progress, keyed by compilation folder path and compared
    /// case-insensitively. Entries are removed when each compilation finishes, so finished results
    /// are found on disk, not here.
    /// </summary>
    private readonly ConcurrentDictionary<string, Task<Assembly>> runningCompilations = new(System.StringComparer.OrdinalIgnoreCase);
    private readonly string baseCompilationDir;
    private readonly ILogger<CompileService> logger;
    private readonly IApplicationVersionProvider applicationVersionProvider;
    private readonly IpcRoutineSupervisor<CompilationAssets, CompilationOutcome> compilationSupervisor;

    public CompileService(
        IServiceFolderProvider serviceFolderProvider,
        IApplicationVersionProvider applicationVersionProvider,
        ILogger<CompileService> logger,
        IpcRoutineSupervisor<CompilationAssets, CompilationOutcome> compilationSupervisor)
    {
        // Each consumer's cache lives under the Compilation subfolder of the service folder, laid
        // out as Compilation/consumer/assemblyName.
        baseCompilationDir = Path.Combine(serviceFolderProvider.Folder, "Compilation");
        this.applicationVersionProvider = applicationVersionProvider;
        this.logger = logger;
        this.compilationSupervisor = compilationSupervisor;
    }
    
    /// <summary>
    /// Deletes files only, not subfolders, so an old dll, pdb, error, warning or info file can't be
    /// taken for output of the new run. The folder must already exist; CompileAndLoadAsync makes
    /// sure of that.
    /// </summary>
    private static void ClearCompilationDirectory(string compilationPath)
    {
        foreach (var file in Directory.EnumerateFiles(compilationPath)) {
            File.Delete(file);
        }
    }

    /// <summary>
    /// Reuses an assembly of the same simple name that is already in the default load context,
    /// because the cached dll may have been loaded earlier in this process. Otherwise it loads the
    /// file from its path.
    /// </summary>
    private static Assembly LoadAssembly(string dllPath, string assemblyName)
    {
        return AssemblyLoadContext.Default.Assemblies.FirstOrDefault(a => a.GetName().Name==assemblyName)
            ?? Assembly.LoadFrom(dllPath);
    }

    /// <summary>
    /// Returns true as soon as any given source has no cached copy or its copy's text differs. An
    /// empty sources array returns false, and cached files that match no given source are not
    /// looked at.
    /// </summary>
    private bool SourcesAreModified(string compilationPath, string[] sources)
    {
        foreach (var s in sources) {
            var sourceFileName = CompilationUtility.GetSourceFileName(compilationPath, s);

            // if the file doesn't exist (totally new source or hash changed) => recompile
            if (!File.Exists(sourceFileName)) {
                logger.LogInformation("Source file {path} in cache was modified or not found, recompiling", sourceFileName);
                return true;
            }

            // if the file content differs (hash has matched) => recompile
            string source = File.ReadAllText(sourceFileName);
            if (source != s) {
                logger.LogInformation("Source file {path} in cache was modified, recompiling", sourceFileName);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Checks version and referenced assemblies
    /// </summary>
    private bool CompilationInfoUnchanged(string compilationPath, string assemblyName, ICollection<Assembly> referencedAssemblies)
    {
        // Counts as changed if the file is missing, its content can't be read, the application
        // version differs or the reference list is missing. Example: stored references A, B and
        // current references B, A have equal counts and sort to the same FullName order, so the
        // info is unchanged.
        var infoFileName = CompilationUtility.GetInfoFileName(compilationPath, assemblyName);
        // check when info was updated (ReflectionState change reason, DORSANEX update, etc..)
        if (!File.Exists(infoFileName))
            return false;
        
        var content = XmlDorsanexUtility<CompilationInfo>.ReadXmlContent(infoFileName);
        var version = applicationVersionProvider.GetVersion().ToString();
        
        // different version of dorsanex => recompile
        // old version of info (without info) => recompile
        if (content is null || content.Version!=version)
            return false;
        
        // old version of info (without references) => recompile
        if (content.References is null)
            return false;
        
        //Referenced assemblies count has changed
        if (referencedAssemblies.Count!=content.References.Length) 
            return false;

        //Referenced assemblies has changed
        return content.References.Select(x => x.FullName).OrderBy(x => x).SequenceEqual(referencedAssemblies.Select(x => x.FullName).OrderBy(x => x));
    }

    /// <summary>
    /// Checks run in a fixed order: sources, dll, info, error file, then load, so the error file is
    /// only checked once the dll exists. A stored error file with unchanged info rethrows the
    /// earlier compiler errors without compiling again; with changed info it asks for a recompile.
    /// Any load failure is logged, including each loader exception of a
    /// ReflectionTypeLoadException, and also asks for a recompile.
    /// </summary>
    private bool TryGetFromDiskCache(string compilationPath, string assemblyName, string[] sources, ICollection<Assembly> referencedAssemblies,
        [NotNullWhen(true)] out Assembly? assembly)
    {
        assembly = null;

        if (SourcesAreModified(compilationPath, sources))
            return false;

        var dllFileName = CompilationUtility.GetDllFileName(compilationPath, assemblyName);
        if (!File.Exists(dllFileName))
            // recompile when dorsanex asked for assembly again and dll was deleted
            return false;

        var infoUnchanged = CompilationInfoUnchanged(compilationPath, assemblyName, referencedAssemblies);
        
        string errorFileName = CompilationUtility.GetErrorFileName(compilationPath, assemblyName);
        if (File.Exists(errorFileName)) {
            if (infoUnchanged)
                throw new Exception(File.ReadAllText(errorFileName));
            
            // try to recompile
            return false;
        }

        if (!infoUnchanged) {
            logger.LogInformation("Assembly {dllPath} was build for different version of DORSANEX, recompiling", dllFileName);
            return false;
        }
        
        //Load dll
        try {
            assembly = LoadAssembly(dllFileName, assemblyName);
            logger.LogInformation("Assembly loaded from disk cache: {dllPath}", dllFileName);
        }
        catch (Exception ex) {
            if (ex is ReflectionTypeLoadException rex) {
                foreach (var loaderException in rex.LoaderExceptions)
                    logger.LogWarning(loaderException, "Error loading assembly from disk cache: {dllPath} loader exception:", dllFileName);
            }
            else 
                logger.LogWarning(ex, "Error loading assembly from disk cache: {dllPath}", dllFileName);
            return false;
        }
        return true;
    }
    
    /// <summary>
    /// Compiles (or gets from cache) the assembly.
    /// </summary>
    public async Task<Assembly> CompileAsync(
        string consumer, 
        string[] sources, 
        ICollection<Assembly> referencedAssemblies)
    {
        // The name is built from the sources and the references, so a change in either gives a new
        // folder under the consumer's folder. Earlier folders are not touched here.
        var assemblyName = CompilationUtility.GetHashFromSources(sources, referencedAssemblies);
        var compilationPath = Path.Combine(baseCompilationDir, consumer, assemblyName);
        // Continuations run asynchronously, so waiting callers don't resume inline inside
        // SetResult or SetException on this caller's thread.
        var tcs = new TaskCompletionSource<Assembly>(TaskCreationOptions.RunContinuationsAsynchronously);
        // The first caller for a path stores its own task. A later caller gets that stored task
        // back, sees that it is not its own and awaits it instead of compiling again.
        var compilingTask = runningCompilations.GetOrAdd(compilationPath, tcs.Task);
        if (!ReferenceEquals(tcs.Task, compilingTask)) {
            return await compilingTask;
        }
        try {
            var assembly = await CompileAndLoadAsync(compilationPath, assemblyName, sources, referencedAssemblies);
            tcs.SetResult(assembly);
            return assembly;
        }
        catch (Exception ex) {
            // Callers waiting on the shared task receive the same exception.
            tcs.SetException(ex);
            throw;
        }
        finally {
            // Removing the entry in finally, after the task is completed, lets the next call for
            // this path start fresh and read its result from the disk cache.
            runningCompilations.TryRemove(compilationPath, out _);
        }
    }

    /// <summary>
    /// Gets the assembly from the disk cache or compiles it, then loads it.
    /// </summary>
    private async Task<Assembly> CompileAndLoadAsync(string compilationPath, string assemblyName, string[] sources, ICollection<Assembly> referencedAssemblies)
    {
        // The folder must exist before ClearCompilationDirectory enumerates it and before any
        // files are written into it.
        Directory.CreateDirectory(compilationPath);
        // check actual state
        if (TryGetFromDiskCache(compilationPath, assemblyName, sources, referencedAssemblies, out var result))
            return result;
        
        // compile
        var outcome = await CompileInnerAsync(assemblyName, sources, referencedAssemblies, compilationPath);
        // On failure the joined errors go to an error file, to the log and into the thrown
        // exception, so callers see the compiler messages.
        if (!outcome.Success) {
            var errors = string.Join(System.Environment.NewLine, outcome.Errors);
            await File.WriteAllTextAsync(CompilationUtility.GetErrorFileName(compilationPath, assemblyName), errors);
            logger.LogError("Compilation error in {compilationPath}: {message}", compilationPath, errors);
            throw new Exception(errors);
        }

        // Warnings don't stop loading. They are saved next to the dll, and only the file path is
        // logged.
        if (outcome.Warnings.Length > 0) {
            var warnings = string.Join(System.Environment.NewLine, outcome.Warnings);
            var warnFile = CompilationUtility.GetWarningFileName(compilationPath, assemblyName);
            await File.WriteAllTextAsync(warnFile, warnings);
            logger.LogWarning("Compilation warnings in {compilationPath}, see warnings in {warningsPath}", compilationPath, warnFile);
        }

        var dllFileName = CompilationUtility.GetDllFileName(compilationPath, assemblyName);
        result = LoadAssembly(dllFileName, assemblyName);
        logger.LogInformation("Assembly successfully compiled and loaded from {dllPath}", dllFileName);
        return result;
    }

    private async Task<CompilationOutcome> CompileInnerAsync(string assemblyName, string[] sources, ICollection<Assembly> referencedAssemblies, string compilationPath)
    {
        // Clearing first removes all earlier output, so only files from this run stay in the
        // folder.
        ClearCompilationDirectory(compilationPath);
        foreach (var s in sources) {
            // We need only the source files, since we don't plan to debug anything.
            // Files list with sources is useful to help determine whether compilation should start again or its result can be reused.
            var fileName = CompilationUtility.GetSourceFileName(compilationPath, s);
            await File.WriteAllTextAsync(fileName, s);
        }

        // The references are every path in the runtime's trusted platform assemblies list, plus
        // the file location of each given assembly.
        var referencedLocations = DefaultReferencedLocations.Concat(referencedAssemblies.Select(refAsm => refAsm.Location)).ToArray();
        var compilationAssets = new CompilationAssets(assemblyName, sources, referencedLocations, OptimizationLevel);
        // The supervisor produces the outcome; this method only writes files around it.
        var outcome = await compilationSupervisor.ExecuteAsync(compilationAssets);

        // Storing results binary to the disk
        if (outcome.Success) {
            // Dll and pdb bytes are stored only on success, which is why a missing dll makes
            // TryGetFromDiskCache ask for a recompile.
            var dllFileName = CompilationUtility.GetDllFileName(compilationPath, assemblyName);
            await File.WriteAllBytesAsync(dllFileName, outcome.DllBytes);
            var pdbFileName = CompilationUtility.GetPdbFileName(compilationPath, assemblyName);
            await File.WriteAllBytesAsync(pdbFileName, outcome.PdbBytes);
        }

        // Compilation version info is always stored
        var infoFileName = CompilationUtility.GetInfoFileName(compilationPath, assemblyName);
        // The info file is written even after a failed compile. It records the application version
        // and each reference's FullName, which CompilationInfoUnchanged compares later.
        XmlDorsanexUtility<CompilationInfo>.WriteXmlContent(infoFileName, new() {
            Version = applicationVersionProvider.GetVersion().ToString(),
            References = referencedAssemblies.Select(x => new CompilationInfo.ReferenceList { FullName = x.FullName }).ToArray()
        });
        return outcome;
    }

    /// <summary>
    /// Read on every access. The runtime host gives this value as one string of paths joined by the
    /// platform path separator; when it is absent, no default references are added.
    /// </summary>
    private static string[] DefaultReferencedLocations
        => AppContext.GetData("TRUSTED_PLATFORM_ASSEMBLIES") is string str 
            ? str.Split(Path.PathSeparator)
            : System.Array.Empty<string>();

    /// <summary>
    /// Read from and written to the info file. CompilationInfoUnchanged treats a null Version
    /// mismatch or a null References after reading as a change.
    /// </summary>
    public class CompilationInfo
    {
        public string Version { get; init; } = null!;
        public ReferenceList[] References { get; init; } = null!;

        /// <summary>
        /// Wraps one referenced assembly's FullName, the only value compared.
        /// </summary>
        public class ReferenceList 
        {
            public string FullName { get; init; } = null!;
        }
    }
}

public class CompileServiceOptions
{
    public string BaseCompilationDir { get; set; } = null!;
}
