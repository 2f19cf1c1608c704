using Microsoft.AspNetCore.Mvc;
using DORSANEX.Core.Microservice.Controllers;
using DORSANEX.Audit.Options;
using DORSANEX.Core.Options;

namespace DORSANEX.Audit.Controllers;

/// <summary>
/// Контроллер для доступа к настройкам сервиса.
/// </summary>
[ApiController]
[Route("api/[controller]")]
public class QueuesOptionsController : OptionsControllerBase<QueuesOptions>
{
    /// <summary>Конструктор класса <see cref="QueuesOptionsController"/>.</summary>
    /// <param name="service">Сервис для работы с <see cref="QueuesOptions"/>.</param>
    public QueuesOptionsController(IApplicationOptionsService<QueuesOptions> service)
        : base(service)
    {
    }
}
