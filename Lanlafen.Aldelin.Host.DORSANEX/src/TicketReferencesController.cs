/*
 * Exposes the ticket reference books (groups, sources and types) as three parallel sets of
 * endpoints. Reads, creates and updates go straight to the generic repository for each DTO and
 * return whatever the repository returns. List reads are sorted by Name. Deletes go through
 * ITicketService instead, passing the caller's user id and the current time. Only deletes require
 * ManageReferenceBooks; every other action needs just an authenticated user.
 */
using System.Linq;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Security;
using DORSANEX.Core.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Applies to every action; the Demand attributes on individual actions add a permission check on
/// top of authentication.
/// </summary>
[Authorize]
[Route("api/[controller]")]
public class TicketReferencesController : Controller
{
    [HttpGet("groups")]
    public TicketGroupDto[] GetGroups([FromServices] IRepositoryBase<TicketGroupDto, TicketGroupDto> repository)
    {
        // The ordering is applied here, so clients always receive groups sorted by Name whatever
        // order the repository yields.
        return repository.Get()
            .OrderBy(x => x.Name)
            .ToArray();
    }

    [HttpPost("groups/create")]
    public TicketGroupDto CreateGroup([FromBody] TicketGroupDto ticketGroupDto, [FromServices] IRepositoryBase<TicketGroupDto, TicketGroupDto> repository)
    {
        // Each action resolves its repository through [FromServices] rather than the constructor,
        // so it pulls in only the repository it uses.
        return repository.Add(ticketGroupDto);
    }

    [HttpPost("groups/update")]
    public TicketGroupDto UpdateGroup([FromBody] TicketGroupDto ticketGroupDto, [FromServices] IRepositoryBase<TicketGroupDto, TicketGroupDto> repository)
    {
        return repository.Update(ticketGroupDto);
    }

    [Demand(DORSANEXPermission.ManageReferenceBooks)]
    [HttpPost("groups/{id}/delete")]
    public void DeleteGroup(long id, [FromServices] ITicketService ticketService, [FromServices] ICurrentUserProvider userProvider, [FromServices] IDateTimeOffsetProvider timeProvider)
    {
        // Removal is handed to the service together with the acting user and a timestamp, unlike
        // create and update, which write through the repository directly.
        ticketService.RemoveTicketGroup(id, userProvider.GetCurrentUserId(), timeProvider.Now);

    }

    // Sources
    [HttpGet("sources")]
    public TicketSourceDto[] GetSources([FromServices] IRepositoryBase<TicketSourceDto, TicketSourceDto> repository)
    {
        // Sorted by Name here, the same way as groups.
        return repository.Get()
            .OrderBy(x => x.Name)
            .ToArray();
    }

    [HttpPost("sources/create")]
    public TicketSourceDto CreateSource([FromBody] TicketSourceDto ticketSourceDto, [FromServices] IRepositoryBase<TicketSourceDto, TicketSourceDto> repository)
    {
        return repository.Add(ticketSourceDto);
    }

    [HttpPost("sources/update")]
    public TicketSourceDto UpdateSource([FromBody] TicketSourceDto ticketSourceDto, [FromServices] IRepositoryBase<TicketSourceDto, TicketSourceDto> repository)
    {
        return repository.Update(ticketSourceDto);
    }

    [Demand(DORSANEXPermission.ManageReferenceBooks)]
    [HttpPost("sources/{id}/delete")]
    public void DeleteSource(long id, [FromServices] ITicketService ticketService, [FromServices] ICurrentUserProvider userProvider, [FromServices] IDateTimeOffsetProvider timeProvider)
    {
        // Follows the same pattern as DeleteGroup: the service receives the acting user and the
        // current time from the injected providers.
        ticketService.RemoveTicketSource(id, userProvider.GetCurrentUserId(), timeProvider.Now);
    }

    // Types
    [HttpGet("types")]
    public TicketTypeDto[] GetTypes([FromServices] IRepositoryBase<TicketTypeDto, TicketTypeDto> repository)
    {
        return repository.Get()
            .OrderBy(x => x.Name)
            .ToArray();
    }

    [HttpPost("types/create")]
    public TicketTypeDto CreateType([FromBody] TicketTypeDto ticketTypeDto, [FromServices] IRepositoryBase<TicketTypeDto, TicketTypeDto> repository)
    {
        return repository.Add(ticketTypeDto);
    }

    [HttpPost("types/update")]
    public TicketTypeDto UpdateType([FromBody] TicketTypeDto ticketTypeDto, [FromServices] IRepositoryBase<TicketTypeDto, TicketTypeDto> repository)
    {
        return repository.Update(ticketTypeDto);
    }

    [Demand(DORSANEXPermission.ManageReferenceBooks)]
    [HttpPost("types/{id}/delete")]
    public void DeleteType(long id, [FromServices] ITicketService ticketService, [FromServices] ICurrentUserProvider userProvider, [FromServices] IDateTimeOffsetProvider timeProvider)
    {
        // Follows the same pattern as the other deletes, with the user id and the time taken at
        // the moment of the request.
        ticketService.RemoveTicketType(id, userProvider.GetCurrentUserId(), timeProvider.Now);
    }
}
