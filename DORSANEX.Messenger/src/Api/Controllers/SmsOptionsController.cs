/*
 * Routes api/SmsOptions to the shared options controller base, typed to SmsOptions and backed by
 * the injected application options service.
 */
using DORSANEX.Core.Microservice.Controllers;
using DORSANEX.Core.Options;
using DORSANEX.Messenger.Common.Options;
using Microsoft.AspNetCore.Mvc;

namespace DORSANEX.Messenger.Api.Controllers;

[ApiController]
[Route("api/[controller]")]
public class SmsOptionsController : OptionsControllerBase<SmsOptions> {
    public SmsOptionsController(
        IApplicationOptionsService<SmsOptions> service) : base(service)
    {
    }
}
