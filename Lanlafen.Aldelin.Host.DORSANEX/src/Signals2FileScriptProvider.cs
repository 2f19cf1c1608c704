/*
 * Reads script files from a folder, by default a "Scripts" folder under the current working
 * directory, which the constructor creates if it is missing. GetScriptAsync returns a file's full
 * contents as bytes, and GetScriptTextAsync decodes those bytes as UTF-8.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class Signals2FileScriptProvider : ISignals2FileScriptProvider
{
    private readonly string Path;

    public Signals2FileScriptProvider(string path = null)
    {
        Path = path ?? System.IO.Path.Combine(Directory.GetCurrentDirectory(), "Scripts");
        if (!Directory.Exists(Path))
        {
            Directory.CreateDirectory(Path);
        }
    }

    public async Task<byte[]> GetScriptAsync(string fileName)
    {
        string scriptFilePath = System.IO.Path.Combine(Path, fileName);
        if (!System.IO.File.Exists(scriptFilePath))
        {
            throw new FileNotFoundException(scriptFilePath);
        }

        using var sourceStream = System.IO.File.Open(scriptFilePath, FileMode.Open);
        using var ms = new MemoryStream();
        var buffer = new byte[512];

        int bytesRead = 0;
        // Copies in 512-byte chunks until ReadAsync returns 0 at end of file, so a 1300-byte file
        // takes reads of 512, 512 and 276.
        while ((bytesRead = await sourceStream.ReadAsync(buffer, 0, buffer.Length)) > 0)
        {
            ms.Write(buffer, 0, bytesRead);
        }

        return ms.ToArray();
    }

    public async Task<string> GetScriptTextAsync(string id)
    {
        // id is used as a file name, so a missing file surfaces here as FileNotFoundException.
        var res = await GetScriptAsync(id);
        return System.Text.Encoding.UTF8.GetString(res);
    }
}
