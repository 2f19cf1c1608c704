/*
 * Offers create, read, update, delete and a name-sorted listing of ticket notifications under
 * api/TicketNotification. The controller has no fields or constructor: each action gets its
 * repository injected as a parameter and returns the repository's result directly.
 */
using System.Linq;
using DORSANEX.Core.DO.Repository;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// The Demand attribute on the class applies to every action, so even the list and get reads
    /// need the edit permission.
    /// </summary>
    [Authorize]
    [Route("api/[controller]")]
    [Demand(DORSANEXPermission.ManageReferenceBooks)]
    public class TicketNotificationController : Controller
    {
        /// <summary>
        /// Only Id and Name reach the client, and because Select runs before OrderBy, sorting is by
        /// the projected Name.
        /// </summary>
        [Route("list")]
        [HttpGet]
        public IdNameModel[] GetList([FromServices] IRepositoryBase<TicketNotificationDto, TicketNotificationDto> repository) =>
            repository.Get().Select(x => new IdNameModel { Id = x.Id, Name = x.Name }).OrderBy(x => x.Name).ToArray();
        
        /// <summary>
        /// Returns the repository's DTO as it is, with all its fields.
        /// </summary>
        [Route("{id}/get")]
        [HttpGet]
        public TicketNotificationDto Get(long id, [FromServices] IRepositoryBase<TicketNotificationDto, TicketNotificationDto> repository)
            => repository.Get(id);

        [Route("create")]
        [HttpPost]
        public TicketNotificationDto Create([FromBody] TicketNotificationDto ticketNotificationDto, [FromServices] IRepositoryBase<TicketNotificationDto, TicketNotificationDto> repository)
            => repository.Add(ticketNotificationDto);

        [Route("update")]
        [HttpPost]
        public TicketNotificationDto Update([FromBody] TicketNotificationDto ticketNotificationDto, [FromServices] IRepositoryBase<TicketNotificationDto, TicketNotificationDto> repository)
            => repository.Update(ticketNotificationDto);

        /// <summary>
        /// Unlike the filter controller's unlink action, this deletes the notification itself
        /// through the repository.
        /// </summary>
        [Route("{id}/delete")]
        [HttpPost]
        public void Delete(long id, [FromServices] IRepositoryBase<TicketNotificationDto, TicketNotificationDto> repository) => repository.Delete(id);
    }
}
