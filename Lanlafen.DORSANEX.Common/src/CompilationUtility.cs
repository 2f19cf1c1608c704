/*
 * Derives content hashes and file paths for compilation artefacts kept in one compilation folder.
 * GetHashFromSources hashes the concatenated sources together with the sorted full names of the
 * referenced assemblies, so identical inputs always give the same key. The path helpers join a
 * folder with a base name and a fixed extension.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;

namespace Lanlafen.DORSANEX.Common;

internal static class CompilationUtility
{
    private static string GetHashFromSource(string source)
    {
        // Hex form of the 16-byte MD5 digest with the dashes stripped, giving 32 uppercase hex
        // characters.
        return BitConverter
               .ToString(MD5.HashData(Encoding.UTF8.GetBytes(source)))
               .Replace("-", string.Empty);
    }

    internal static string GetHashFromSources(IEnumerable<string> sources, ICollection<Assembly> referencedAssemblies)
    {
        var source = new StringBuilder();
        foreach (string sourceCode in sources)
            source.Append(sourceCode);

        // Sorting makes the hash independent of the order of the assembly collection; sources are
        // not sorted, so their order does change the hash.
        foreach (string assembly in referencedAssemblies.Select(x => x.FullName).OrderBy(x => x))
            source.Append(assembly);

        return GetHashFromSource(source.ToString());
    }

    internal static string GetSourceFileName(string compilationPath, string source) =>
        Path.Combine(compilationPath, GetHashFromSource(source) + ".cs");

    internal static string GetDllFileName(string compilationPath, string assemblyName) =>
        Path.Combine(compilationPath, assemblyName + ".dll");

    internal static string GetPdbFileName(string compilationPath, string assemblyName) =>
        Path.Combine(compilationPath, assemblyName + ".pdb");

    internal static string GetErrorFileName(string compilationPath, string assemblyName) =>
        Path.Combine(compilationPath, assemblyName + ".error");

    internal static string GetWarningFileName(string compilationPath, string assemblyName) =>
        Path.Combine(compilationPath, assemblyName + ".warning");

    internal static string GetInfoFileName(string compilationPath, string assemblyName) =>
        Path.Combine(compilationPath, assemblyName + ".info");
}
