/*
 * Manages microservice settings and their routes. It offers create, read, update, delete and grid
 * endpoints, a synchronization trigger, and lookups that tell whether a named microservice has
 * routes. Grid reads go through a read-only grid repository, while single reads, lists, writes and
 * route lookups use the settings repository. Writes and synchronization demand
 * ManageMicroservices, and reads need only authentication.
 */
using System.Linq;
using DORSANEX.Core.Grid;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.Security;
using System.Collections.Generic;
using System.Threading.Tasks;
using DORSANEX.Core.DO.Repository;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [Authorize]
    [Route("api/[controller]")]
    public class MicroserviceSettingsController : Controller
    {
        private readonly IReadOnlyGridRepository<MicroserviceSettingBaseViewModel> gridRepository;
        private readonly IMicroserviceSettingSyncService microserviceSettingSyncService;
        private readonly IMicroserviceSettingsRepository repository;

        public MicroserviceSettingsController(IReadOnlyGridRepository<MicroserviceSettingBaseViewModel> gridRepository, IMicroserviceSettingSyncService microserviceSettingSyncService, IMicroserviceSettingsRepository repository)
        {
            this.gridRepository = gridRepository;
            this.microserviceSettingSyncService = microserviceSettingSyncService;
            this.repository = repository;
        }

        [HttpGet("{id}/get")]
        public MicroserviceSettingViewModel Get(long id)
        {
            // Get by id returns the full MicroserviceSettingViewModel, whereas list, create and
            // update return the base view model.
            return repository.Get(id);
        }

        [HttpGet("list")]
        public IEnumerable<MicroserviceSettingBaseViewModel> GetList()
        {
            return repository.Get().ToArray();
        }

        [Demand(DORSANEXPermission.ManageMicroservices)]
        [HttpPost("create")]
        public MicroserviceSettingBaseViewModel Create([FromBody] MicroserviceSettingInputModel model)
        {
            return repository.Add(model);
        }

        [Demand(DORSANEXPermission.ManageMicroservices)]
        [HttpPost("update")]
        public MicroserviceSettingBaseViewModel Update([FromBody] MicroserviceSettingInputModel model)
        {
            return repository.Update(model);
        }

        [Demand(DORSANEXPermission.ManageMicroservices)]
        [HttpPost("{id}/delete")]
        public void Delete(long id)
        {
            repository.Delete(id);
        }

        [HttpPost("grid")]
        public GridRequestResult<MicroserviceSettingBaseViewModel> GetGrid([FromBody] GridRequestOptions gridRequestOptions)
        {
            return  gridRepository.GetGrid(gridRequestOptions);
        }

        [Demand(DORSANEXPermission.ManageMicroservices)]
        [HttpPost("{key}/synchronize")]
        public Task Synchronize(long key)
        {
            // The service's task is returned unawaited, so the request completes only when
            // synchronization for that key does, and an exception from it ends the request with an
            // error.
            return microserviceSettingSyncService.SynchronizeAsync(key);
        }

        [HttpGet("{name}/isConnected")]
        public bool IsConnected(string name)
        {
            // True exactly when GetRoutes yields at least one route for the name; a name with no
            // routes gives false.
            var routes = repository.GetRoutes(name);
            return routes.Any();
        }

        [HttpGet("{name}/defaultRoute")]
        public MicroserviceRouteSettingViewModel DefaultRoute(string name)
        {
            var routes = repository.GetRoutes(name);
            // The first route in the repository's order counts as the default. With no routes the
            // result is null, which ASP.NET Core sends as 204 No Content by default.
            return routes.FirstOrDefault();
        }

        
        [HttpGet("{name}/allRoutes")]
        public MicroserviceRouteSettingViewModel[] AllRoutes(string name)
        {
            // Each of the three route lookups calls GetRoutes afresh; nothing is cached between
            // them.
            var routes = repository.GetRoutes(name);
            return routes.ToArray();
        }
    }
}
