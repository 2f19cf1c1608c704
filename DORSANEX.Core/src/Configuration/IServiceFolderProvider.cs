/*
 * Exposes two folder paths: a base folder and one service's own folder.
 */
namespace DORSANEX.Core.Configuration;

public interface IServiceFolderProvider
{
    string LanlafenFolder { get; }
    string Folder { get; }
}
