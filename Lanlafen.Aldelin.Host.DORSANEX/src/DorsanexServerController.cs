/*
 * Manages the list of DORSANEX servers. The controller-level permission check applies to every
 * action, and each action receives its services per call through injection. Create and Update
 * share one sequence: validate the body, save the server, enroll it through the enrollment client,
 * rebuild the gateway reroutes, then map the stored entity back for the response. Delete removes
 * the server and rebuilds the reroutes without enrolling, while ensureEnrollment repeats
 * enrollment for an existing server without changing its stored data.
 */
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.Aldelin.Host.DORSANEX.Services.Microservices;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Контроллер серверов DORSANEX.
    /// </summary>
    [Authorize]
    [Demand(DORSANEXPermission.DorsanexServerManage)]
    [Route("api/[controller]")]
    public sealed class DorsanexServerController : Controller
    {
        /// <summary>
        /// Получить все сервера.
        /// </summary>
        [HttpGet]
        public ServerWithSettingsModel[] GetAll([FromServices] DorsanexServerService dorsanexServerService)
        {
            return dorsanexServerService.GetAll();
        }

        /// <summary>
        /// Получить информацию о сервере.
        /// </summary>
        /// <param name="serverId">ID сервера.</param>
        [HttpGet("{serverId:long}")]
        public ServerWithSettingsModel Get([FromRoute] long serverId,
            [FromServices] DorsanexServerService dorsanexServerService)
        {
            return dorsanexServerService.Get(serverId);
        }

        /// <summary>
        /// Looks up the stored server and enrolls it again using its current endpoint; no stored
        /// field is modified.
        /// </summary>
        [HttpPost("{serverId:long}/ensureEnrollment")]
        public async Task EnsureEnrollment([FromRoute] long serverId,
            [FromServices] DorsanexServerService dorsanexServerService,
            [FromServices] IDorsanexServerEnrollmentClient enrollmentClient,
            CancellationToken cancellationToken)
        {
            var server = dorsanexServerService.GetServer(serverId);
            await enrollmentClient.EnrollAsync(server.ToDorsanexServerEndpoint(), cancellationToken);
        }

        /// <summary>
        /// Создать сервер.
        /// </summary>
        [HttpPost]
        public async Task<ServerWithSettingsModel> Create([FromBody] ServerWithSettingsModel serverModel,
            [FromServices] DorsanexServerService dorsanexServerService,
            [FromServices] IDorsanexServerEnrollmentClient enrollmentClient,
            [FromServices] IOcelotReroutsCache ocelotReroutsCache,
            CancellationToken cancellationToken)
        {
            // A null body and any model binding error are rejected the same way, before anything
            // is saved.
            if (!ModelState.IsValid || serverModel == null)
            {
                throw new BadHttpRequestException("Server model is invalid.");
            }

            // Only name, host name and port from the body are used to create the server.
            var server = dorsanexServerService.Add(serverModel.Name, serverModel.HostName, serverModel.Port);
            // Enrollment runs after the save, so if it throws, the exception propagates and the
            // reroute refresh and mapping below do not run.
            await enrollmentClient.EnrollAsync(server.ToDorsanexServerEndpoint(), cancellationToken);
            // Reroutes are rebuilt after every add, update and remove in this controller so the
            // gateway cache follows the server list.
            ocelotReroutsCache.UpdateReroutes();
            // The response is mapped from the saved server rather than echoing the request body.
            var result = dorsanexServerService.Map(server);
            return result;
        }

        /// <summary>
        /// Обновить сервер.
        /// </summary>
        [HttpPost("{serverId:long}/update")]
        public async Task<ServerWithSettingsModel> Update(
            [FromRoute] long serverId,
            [FromBody] ServerWithSettingsModel serverModel,
            [FromServices] DorsanexServerService dorsanexServerService,
            [FromServices] IDorsanexServerEnrollmentClient enrollmentClient,
            [FromServices] IOcelotReroutsCache ocelotReroutsCache,
            CancellationToken cancellationToken)
        {
            if (!ModelState.IsValid || serverModel == null)
            {
                throw new BadHttpRequestException("Server model is invalid.");
            }

            // The server is chosen by the route id; only name, host name and port are taken from
            // the body.
            var server = dorsanexServerService.Update(serverId, serverModel.Name, serverModel.HostName, serverModel.Port);
            await enrollmentClient.EnrollAsync(server.ToDorsanexServerEndpoint(), cancellationToken);
            ocelotReroutsCache.UpdateReroutes();
            var result = dorsanexServerService.Map(server);
            return result;
        }

        /// <summary>
        /// Удалить сервер.
        /// </summary>
        /// <param name="serverId">ID.</param>
        [HttpPost("{serverId:long}/delete")]
        public void Delete([FromRoute] long serverId,
            [FromServices] DorsanexServerService dorsanexServerService,
            [FromServices] IOcelotReroutsCache ocelotReroutsCache)
        {
            // Removal is followed by a reroute rebuild, but no enrollment call, since the server
            // no longer exists.
            dorsanexServerService.RemoveServer(serverId);
            ocelotReroutsCache.UpdateReroutes();
        }
    }
}
