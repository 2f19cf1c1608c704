/*
 * Downloads a script over HTTP with one HttpClient kept per provider instance. Each method sends
 * its own GET, and EnsureSuccessStatusCode turns any non-2xx status into an HttpRequestException
 * before the body is read.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class Signals2UrlScriptProvider : ISignals2UrlScriptProvider
    {
        private readonly HttpClient client = new ();

        public async Task<byte[]> GetScriptAsync(string path)
        {
            var response = await client.GetAsync(path);
            response.EnsureSuccessStatusCode();
            
            return await response.Content.ReadAsByteArrayAsync();
        }
        
        public async Task<string> GetScriptTextAsync(string path)
        {
            var response = await client.GetAsync(path);
            response.EnsureSuccessStatusCode();
            
            return await response.Content.ReadAsStringAsync();
        }
    }
}
