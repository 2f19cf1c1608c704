/*
 * Contract for asynchronously compiling source strings for a named consumer into one Assembly.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;

namespace Lanlafen.DORSANEX.Common;

public interface ICompileService
{
    Task<Assembly> CompileAsync(string consumer, string[] sources, ICollection<Assembly> assemblies);
}
