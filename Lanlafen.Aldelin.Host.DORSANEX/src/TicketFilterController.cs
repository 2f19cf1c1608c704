/*
 * Manages ticket filters and their links to ticket notifications, with every action requiring the
 * ManageReferenceBooks permission. Create, read, update and delete go through a repository that
 * each action receives from the container via [FromServices]. The two notification endpoints work
 * from the notification side: one lists the notifications that reference a filter, the other
 * unlinks a filter from one notification through the injected database context.
 */
using System.Linq;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [Authorize]
    [Route("api/[controller]")]
    public class TicketFilterController : Controller
    {
        private readonly IDatabaseContext dbContext;

        public TicketFilterController(IDatabaseContext dbContext) => this.dbContext = dbContext;

        [Demand(DORSANEXPermission.ManageReferenceBooks)]
        [Route("list")]
        [HttpGet]
        public IdNameModel[] GetList([FromServices] IRepositoryBase<TicketFilterDto, TicketFilterDto> repository) => repository.Get()
            .Select(x => new IdNameModel { Id = x.Id, Name = x.Name })
            .OrderBy(x => x.Name)
            .ToArray();

        [Demand(DORSANEXPermission.ManageReferenceBooks)]
        [Route("{id}/get")]
        [HttpGet]
        public TicketFilterDto Get(long id, [FromServices] IRepositoryBase<TicketFilterDto, TicketFilterDto> repository) => repository.Get(id);

        [Demand(DORSANEXPermission.ManageReferenceBooks)]
        [Route("create")]
        [HttpPost]
        public TicketFilterDto Create([FromBody] TicketFilterDto ticketFilterDto, [FromServices] IRepositoryBase<TicketFilterDto, TicketFilterDto> repository)
            => repository.Add(ticketFilterDto);

        [Demand(DORSANEXPermission.ManageReferenceBooks)]
        [Route("update")]
        [HttpPost]
        public TicketFilterDto Update([FromBody] TicketFilterDto ticketFilterDto, [FromServices] IRepositoryBase<TicketFilterDto, TicketFilterDto> repository)
            => repository.Update(ticketFilterDto);

        [Demand(DORSANEXPermission.ManageReferenceBooks)]
        [Route("{id}/delete")]
        [HttpPost]
        public void Delete(long id, [FromServices] IRepositoryBase<TicketFilterDto, TicketFilterDto> repository) => repository.Delete(id);

        [Demand(DORSANEXPermission.ManageReferenceBooks)]
        [Route("{ticketFilterId}/notifications")]
        [HttpGet]
        public IdNameModel[] GetTicketFilterNotifications(long ticketFilterId, [FromServices] IRepositoryBase<TicketNotificationDto, TicketNotificationDto> repository)
            => repository.Get().ToArray().Where(x => x.TicketFilterIds.Contains(ticketFilterId))
                .Select(x => new IdNameModel { Id = x.Id, Name = x.Name })
                .OrderBy(x => x.Name).ToArray();

        [Demand(DORSANEXPermission.ManageReferenceBooks)]
        [Route("{ticketFilterId}/notifications/{ticketNotificationId}/delete")]
        [HttpPost]
        public void RemoveFilterFromNotification(long ticketFilterId, long ticketNotificationId)
        {
            // Both entities are loaded by primary key, with the key given as a one-element object
            // array.
            var notification = dbContext.Session.Query.Single<TicketNotification>(new object[] { ticketNotificationId });
            var filter = dbContext.Session.Query.Single<TicketFilter>(new object[] { ticketFilterId });

            // Only the link is removed from the notification's TicketFilters collection; neither
            // the notification nor the filter is deleted.
            notification.TicketFilters.Remove(filter);
        }
    }
}
