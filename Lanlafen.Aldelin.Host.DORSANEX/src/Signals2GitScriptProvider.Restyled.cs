/*
 * Pulls a script out of a Git repository kept by default under Repos in the working directory. For
 * a given commit it diffs the commit's tree against its first parent's tree, finds the changed
 * file whose path contains TestScript.cs, and returns that file's content as it stands in the
 * commit. The text variant decodes those bytes as UTF-8.
 */
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using LibGit2Sharp;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class Signals2GitScriptProvider : ISignals2GitScriptProvider
    {
        private readonly string Path;
        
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
            using var repo = new Repository(Path);
            var commit = repo.Lookup<Commit>(new ObjectId(commitId));

            var now = commit.Tree;
            // Only the first parent counts; a commit with no parent makes First throw.
            var before = commit.Parents.First().Tree;

            var patch = repo.Diff.Compare<Patch>(before, now);
            // First throws when no changed path contains TestScript.cs; with several matches, the
            // first in the patch wins.
            var changes = patch.First(x => x.Path.Contains("TestScript.cs"));

            var blob = (Blob) commit[changes.Path].Target;
            var contentStream = blob.GetContentStream();

            using (var sr = new StreamReader(contentStream, Encoding.UTF8))
            {
                using (var ms = new MemoryStream())
                {
                    var buffer = new char[512];
                    int read;
                    
                    while ((read = await sr.ReadAsync(buffer, 0, buffer.Length)) > 0)
                    {
                        var bytes = Encoding.UTF8.GetBytes(buffer, 0, read);
                        ms.Write(bytes, 0, bytes.Length);
                    }
                    
                    return ms.ToArray();
                }
            }
        }

        public async Task<string> GetScriptTextAsync(string id)
        {
            var buffer = await GetScriptAsync(id);
            return System.Text.Encoding.UTF8.GetString(buffer);
        }
    }
}
