/*
 * Creates an instance of script type T from its bytes and database id, and receives the common
 * script assembly through InitCompileFileService.
 */
using System.Reflection;
using System.Threading.Tasks;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public interface ISignals2ScriptService
	{
        Task<T> CreateInstanceAsync<T>(byte[] script, long id) where T : class, ISignals2ScriptBase;

		void InitCompileFileService(Assembly commonScriptAssembly);
	}
}
