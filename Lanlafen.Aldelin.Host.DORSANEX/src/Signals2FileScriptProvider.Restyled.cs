/*
 * Serves script files from a folder, by default Scripts under the working directory, which the
 * constructor creates if absent. GetScriptTextAsync decodes the bytes from GetScriptAsync as
 * UTF-8.
 */
using System.IO;
using System.Threading.Tasks;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class Signals2FileScriptProvider : ISignals2FileScriptProvider
{
    /// <summary>
    /// This field hides System.IO.Path inside the class, which is why path helpers are called fully
    /// qualified.
    /// </summary>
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
        var filePath = System.IO.Path.Combine(Path, fileName);
        if (!System.IO.File.Exists(filePath))
        {
            // A missing file throws FileNotFoundException whose message is the full path.
            throw new FileNotFoundException(filePath);
        }

        await using var sourceStream = System.IO.File.Open(filePath, FileMode.Open);
        using var ms = new MemoryStream();
        var buffer = new byte[512];
        int read;
        while ((read = await sourceStream.ReadAsync(buffer, 0, buffer.Length)) > 0)
        {
            ms.Write(buffer, 0, read);
        }
        return ms.ToArray();
    }

    public async Task<string> GetScriptTextAsync(string id)
    {
        var buffer = await GetScriptAsync(id);
        return System.Text.Encoding.UTF8.GetString(buffer);
    }
}
