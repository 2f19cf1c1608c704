/*
 * Loads a script's text from the database record whose numeric Id matches the given id, and
 * returns it either as text or as UTF-8 bytes.
 */
using System.Text;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class Signals2DbScriptProvider : ISignals2DbScriptProvider
{
    public async Task<byte[]> GetScriptAsync(string id)
    {
        var text = await GetScriptTextAsync(id);
        return Encoding.UTF8.GetBytes(text);
    }

    public Task<string> GetScriptTextAsync(string id)
    {
        // long.Parse throws on a non-numeric id, and Single throws unless exactly one record
        // matches.
        return Task.FromResult(Query.All<Signals2Script>().Single(e => e.Id == long.Parse(id))?.ScriptText);
    }
}
