using DORSANEX.Core.Microservice.Controllers;
using DORSANEX.Core.Options;
using DORSANEX.Messenger.Core.Options;
using Microsoft.AspNetCore.Mvc;

namespace DORSANEX.Messenger.Api.Controllers;

/// <summary>
/// Exposes reading and saving RunDORSANEXMessengerOptions through the shared options controller base.
/// </summary>
[ApiController]
[Route("api/[controller]")]
public class RunDORSANEXMessengerOptionsController : OptionsControllerBase<RunDORSANEXMessengerOptions> {
    public RunDORSANEXMessengerOptionsController(
        IApplicationOptionsService<RunDORSANEXMessengerOptions> service) : base(service)
    {
    }
}
