using DORSANEX.Core.Cleaning;
using DORSANEX.Core.Microservice.Permissions;
using Microsoft.AspNetCore.Mvc;

namespace DORSANEX.Audit.Controllers;

/// <summary>
/// Контроллер для управления задачами очисток.
/// </summary>
[Route("api/[controller]")]
[Demand(DORSANEX.Audit.Permissions.ManageCleaning)]
public class ClearController : AbstractClearController
{
}
