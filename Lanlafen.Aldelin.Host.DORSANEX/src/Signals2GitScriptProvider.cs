/*
 * Reads a script out of a local Git repository. Given a commit id, it diffs that commit against
 * its first parent and picks the first changed path containing "TestScript.cs". It returns that
 * file's content at the commit as UTF-8 bytes, and the text variant decodes those same bytes.
 */
using LibGit2Sharp;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class Signals2GitScriptProvider : ISignals2GitScriptProvider
{
    private readonly string Path;

    /// <summary>
    /// With no path, the folder is "Repos" under the current working directory, and it is created
    /// if missing; it must already hold a Git repository when GetScriptAsync opens it.
    /// </summary>
    public Signals2GitScriptProvider(string path = null)
    {
        Path = path ?? System.IO.Path.Combine(Directory.GetCurrentDirectory(), "Repos");
        if (!Directory.Exists(Path))
        {
            Directory.CreateDirectory(Path);
        }
    }

    public async Task<byte[]> GetScriptAsync(string commitId)
    {
        using (var repo = new Repository(Path))
        {

            var commit = repo.Lookup<LibGit2Sharp.Commit>(new ObjectId(commitId));
            
            var commitTree = commit.Tree;
            // Only the first parent is compared, so for a merge the diff is against the mainline;
            // a commit with no parent makes First() throw.
            var parentTree = commit.Parents.First().Tree;

            // Paths are matched by substring, so "Sub/TestScript.cs" or "MyTestScript.cs" also
            // qualify; First throws when no changed path matches.
            var change = repo.Diff.Compare<Patch>(parentTree, commitTree).First(x => x.Path.Contains("TestScript.cs"));

            var blob = (Blob)commit[change.Path].Target;

            var scriptReader = blob.GetContentStream();

            // StreamReader consumes a UTF-8 byte order mark, so the returned bytes never start
            // with one.
            using (StreamReader sr = new StreamReader(scriptReader, System.Text.Encoding.UTF8))
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    var buffer = new char[512];
                    // One encoder is reused with flush false so a surrogate pair split across two
                    // 512-char reads is still encoded as one character.
                    var encoder = System.Text.Encoding.UTF8.GetEncoder();
                    int charsRead = 0;
                    while ((charsRead = await sr.ReadAsync(buffer, 0, buffer.Length)) > 0)
                    {
                        var bytes = new byte[encoder.GetByteCount(buffer, 0, charsRead, false)];
                        int count = encoder.GetBytes(buffer, 0, charsRead, bytes, 0, false);
                        ms.Write(bytes, 0, count);
                    }

                    return ms.ToArray();
                }
            }
        }
    }

    public async Task<string> GetScriptTextAsync(string id)
    {
        var res = await GetScriptAsync(id);
        return System.Text.Encoding.UTF8.GetString(res);
    }
}
