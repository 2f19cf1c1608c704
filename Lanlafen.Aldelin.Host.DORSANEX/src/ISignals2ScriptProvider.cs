/*
 * Loads a script by its string id, either as bytes or as text.
 */
using System.Threading.Tasks;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public interface ISignals2ScriptProvider
	{
	    Task<byte[]> GetScriptAsync(string id);

	    Task<string> GetScriptTextAsync(string id);
	}
}
