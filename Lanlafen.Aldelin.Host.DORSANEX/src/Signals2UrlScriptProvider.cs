/*
 * Downloads a script from a URL, as raw bytes or as text. Any non-success HTTP status makes either
 * method throw instead of returning content.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class Signals2UrlScriptProvider : ISignals2UrlScriptProvider
{
    /// <summary>
    /// One HttpClient per provider instance is reused for every request that instance makes.
    /// </summary>
    private readonly HttpClient client = new HttpClient();

    public async Task<byte[]> GetScriptAsync(string path)
    {
        var res = await client.GetAsync(path);
        res.EnsureSuccessStatusCode();
        return await res.Content.ReadAsByteArrayAsync();
    }
    
    public async Task<string> GetScriptTextAsync(string path)
    {
        var res = await client.GetAsync(path);
        res.EnsureSuccessStatusCode();
        // The text is decoded from the response content, so its charset header decides the
        // encoding.
        return await res.Content.ReadAsStringAsync();
    }
}
