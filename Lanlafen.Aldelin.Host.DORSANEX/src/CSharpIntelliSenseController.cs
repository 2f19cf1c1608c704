/*
 * Exposes HTTP endpoints for C# script editing sessions and code assistance: completion,
 * completion resolve, diagnostics, hover and signature help. Session open, update and close go to
 * RoslynWorkspaceManager, and the analysis calls go to CSharpIntelliSenseService. Every action
 * passes the current user's SID from ICurrentUserProvider as its first argument, together with the
 * request body or session id. The controller holds no state of its own; it only forwards each
 * call.
 */
using DORSANEX.Core.Security;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.DORSANEX.CSharpIntelliSense;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// The ManageSignals demand sits on the class, not on each action, so it covers the editor
/// endpoints as a group.
/// </summary>
[ApiController]
[Demand(DORSANEXPermission.ManageSignals)]
[Route("api/[controller]")]
public sealed class CSharpIntelliSenseController(
    RoslynWorkspaceManager workspaces,
    CSharpIntelliSenseService service,
    SignalsIntelliSenseReferences references,
    ICurrentUserProvider currentUserProvider)
    : ControllerBase
{
    private readonly RoslynWorkspaceManager workspaces = workspaces;
    private readonly CSharpIntelliSenseService service = service;
    private readonly SignalsIntelliSenseReferences references = references;
    private readonly ICurrentUserProvider currentUserProvider = currentUserProvider;

    [HttpPost("session/open")]
    public ScriptSessionInfo Open([FromBody] OpenScriptRequest request)
    {
        // Open is the only action that supplies the reference set from references.Get(); update,
        // close and the analysis calls pass only the user SID and the request.
        return workspaces.Open(
            currentUserProvider.GetCurrentUserSid(),
            references.Get(),
            request);
    }

    [HttpPost("session/update")]
    public Task<ScriptSessionInfo> Update(
        [FromBody] UpdateScriptRequest request,
        CancellationToken cancellationToken)
    {
        // Async actions pass the request's cancellation token on, so an aborted HTTP request can
        // cancel the work in progress.
        return workspaces.UpdateAsync(
            currentUserProvider.GetCurrentUserSid(),
            request,
            cancellationToken);
    }

    /// <summary>
    /// The guid route constraint means a sessionId segment that is not a GUID does not match this
    /// route at all.
    /// </summary>
    [HttpPost("session/{sessionId:guid}/close")]
    public void Close(Guid sessionId)
    {
        workspaces.Close(
            currentUserProvider.GetCurrentUserSid(),
            sessionId);
    }

    /// <summary>
    /// Completion, diagnostics, hover and signature all take the same AnalyzeScriptRequest shape
    /// and wrap their result in IntelliSenseResponse.
    /// </summary>
    [HttpPost("completion")]
    public Task<IntelliSenseResponse<ScriptCompletions>> Completion(
        [FromBody] AnalyzeScriptRequest request,
        CancellationToken cancellationToken)
    {
        return service.CompleteAsync(
            currentUserProvider.GetCurrentUserSid(),
            request,
            cancellationToken);
    }

    [HttpPost("completion/resolve")]
    public Task<IntelliSenseResponse<ScriptCompletionDetails>> Resolve(
        [FromBody] ResolveCompletionRequest request,
        CancellationToken cancellationToken)
    {
        return service.ResolveAsync(
            currentUserProvider.GetCurrentUserSid(),
            request,
            cancellationToken);
    }

    [HttpPost("diagnostics")]
    public Task<IntelliSenseResponse<ScriptDiagnostics>> Diagnostics(
        [FromBody] AnalyzeScriptRequest request,
        CancellationToken cancellationToken)
    {
        return service.DiagnoseAsync(
            currentUserProvider.GetCurrentUserSid(),
            request,
            cancellationToken);
    }

    [HttpPost("hover")]
    public Task<IntelliSenseResponse<ScriptHover>> Hover(
        [FromBody] AnalyzeScriptRequest request,
        CancellationToken cancellationToken)
    {
        return service.HoverAsync(
            currentUserProvider.GetCurrentUserSid(),
            request,
            cancellationToken);
    }

    [HttpPost("signature")]
    public Task<IntelliSenseResponse<ScriptSignatureHelp>> Signature(
        [FromBody] AnalyzeScriptRequest request,
        CancellationToken cancellationToken)
    {
        return service.SignatureAsync(
            currentUserProvider.GetCurrentUserSid(),
            request,
            cancellationToken);
    }
}
