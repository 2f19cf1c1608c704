using Lanlafen.DORSANEX.CSharpIntelliSense;
using Xunit;

namespace HostLibraries.Tests;

public class CSharpIntelliSenseTests
{
  [Fact]
  public async Task CompletesMembersAtTheCaretAndRefusesAStaleVersion()
  {
    using var workspaces = new RoslynWorkspaceManager();
    var service = new CSharpIntelliSenseService(workspaces);
    var references = new AssemblyReferenceProvider([typeof(object).Assembly, typeof(Console).Assembly]);
    const string code = "class Script { void Run() { System.Console.Wr";
    var session = workspaces.Open("S-1", references, new OpenScriptRequest(code, 1));

    var response = await service.CompleteAsync("S-1", new AnalyzeScriptRequest(session.SessionId, 1, code.Length), CancellationToken.None);

    Assert.Equal(IntelliSenseStatus.Success, response.Status);
    var item = Assert.Single(response.Data.Items, item => item.Label == "WriteLine");
    var details = await service.ResolveAsync("S-1", new ResolveCompletionRequest(session.SessionId, 1, response.Data.ListId, item.ItemIndex), CancellationToken.None);
    Assert.Equal("WriteLine", Assert.Single(details.Data.Edits).NewText);

    var stale = await service.CompleteAsync("S-1", new AnalyzeScriptRequest(session.SessionId, 0, code.Length), CancellationToken.None);
    Assert.Equal(IntelliSenseStatus.VersionConflict, stale.Status);
    var otherUser = await service.CompleteAsync("S-2", new AnalyzeScriptRequest(session.SessionId, 1, code.Length), CancellationToken.None);
    Assert.Equal(IntelliSenseStatus.SessionNotFound, otherUser.Status);
  }
}
