/*
 * Reads a stored Signals2Script row by numeric id and returns its script text, or that text as
 * UTF-8 bytes.
 */
using System.Linq;
using System.Threading.Tasks;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class Signals2DbScriptProvider : ISignals2DbScriptProvider
    {
        public async Task<byte[]> GetScriptAsync(string id)
        {
            var contentText = await GetScriptTextAsync(id);
            return System.Text.Encoding.UTF8.GetBytes(contentText);
        }

        public Task<string> GetScriptTextAsync(string id)
        {
            // Single throws unless exactly one row has that id.
            return Task.FromResult(Query.All<Signals2Script>().Single(e => e.Id == long.Parse(id))?.ScriptText);
        }
    }
}
