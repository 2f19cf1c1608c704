/*
 * Exposes the EmailerOptions settings over HTTP under api/EmailerOptions, with the endpoints
 * supplied by OptionsControllerBase and backed by the injected options service.
 */
using DORSANEX.Core.Microservice.Controllers;
using DORSANEX.Core.Options;
using DORSANEX.Messenger.Common.Options;
using Microsoft.AspNetCore.Mvc;

namespace DORSANEX.Messenger.Api.Controllers;

[ApiController]
[Route("api/[controller]")]
public class EmailerOptionsController : OptionsControllerBase<EmailerOptions>
{
    public EmailerOptionsController(IApplicationOptionsService<EmailerOptions> service)
        : base(service)
    {
    }
}
