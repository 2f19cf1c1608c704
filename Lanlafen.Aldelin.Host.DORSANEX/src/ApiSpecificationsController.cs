/*
 * Builds the list of API documentation entries shown to signed-in users. Each microservice setting
 * from the read repository becomes one entry, and that entry is marked available only when its
 * synchronization state is Synchronized. The entries are sorted by display name, and a fixed Host
 * entry is then put in front.
 */
using DORSANEX.Core.DO.Repository;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Swashbuckle.AspNetCore.Annotations;
using System.Linq;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[Authorize]
[Route("api/[controller]")]
public class ApiSpecificationsController : Controller
{
    private readonly IReadRepository<MicroserviceSettingBaseViewModel> microserviceSettingsService;

    public ApiSpecificationsController(IReadRepository<MicroserviceSettingBaseViewModel> microserviceSettingsService)
    {
        this.microserviceSettingsService = microserviceSettingsService;
    }

    [HttpGet]
    [SwaggerOperation(Summary = "Returns available API docs"
                    , Description = "Requires authorization"
                    , Tags = new[] { "Docs" })]
    public ApiSpecification[] Get()
    {
        // ToList is needed so that Insert can put the Host entry ahead of the sorted ones.
        // Example: settings Beta (Synchronized) and Alpha (any other state) give Host true, Alpha
        // false, Beta true.
        var specifications = microserviceSettingsService.Get().Select(x => new ApiSpecification
                                                                           {
                                                                               Name = x.Name,
                                                                               DisplayName = x.DisplayName,
                                                                               IsAvailable = x.SynchronizationState == MicroserviceSynchronizationState.Synchronized
                                                                           })
                                                         .OrderBy(x => x.DisplayName)
                                                         .ToList();

        // The Host entry is inserted after sorting, so it stays first whatever its display name,
        // and it is always available.
        specifications.Insert(0, new ApiSpecification
                                 {
                                     DisplayName = "Host",
                                     Name = "Host",
                                     IsAvailable = true
                                 });

        return specifications.ToArray();
    }
}
