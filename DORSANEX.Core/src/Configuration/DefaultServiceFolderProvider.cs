/*
 * Builds a per-service folder under the machine-wide application data folder and creates it.
 */
namespace DORSANEX.Core.Configuration;

using System;
using System.IO;

public class DefaultServiceFolderProvider : IServiceFolderProvider
{
    public string LanlafenFolder { get; set; } = Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
        "X-tensive");
    public string Folder { get; }

    public DefaultServiceFolderProvider(string name)
    {
        // Uses LanlafenFolder's initial value, so setting it later leaves Folder unchanged.
        Folder = Path.Combine(LanlafenFolder, name);
        Directory.CreateDirectory(Folder);
    }
}
