/*
 * Exposes creation and lookup of this messenger instance's registration at api/MessengerInstance,
 * passing each request straight to the registration service.
 */
using DORSANEX.Core.Microservice.Permissions;
using DORSANEX.Messenger.Core.Services;
using DORSANEX.Messenger.Data;
using Microsoft.AspNetCore.Mvc;

namespace DORSANEX.Messenger.Api.Controllers;

[ApiController]
[Route("api/[controller]")]
[Demand(MessengerPermissions.EditSettings)]
public class MessengerInstanceController : ControllerBase {
    private readonly IMessengerInstanceRegistrationService messengerInstanceRegistrationService;

    public MessengerInstanceController(IMessengerInstanceRegistrationService messengerInstanceRegistrationService) {
        this.messengerInstanceRegistrationService = messengerInstanceRegistrationService;
    }

    [HttpPost("CreateRegistration")]
    public async Task CreateRegistration([FromBody] CreateRegistrationRequest request) {
        // Only the Name from the request body reaches the service.
        await this.messengerInstanceRegistrationService.CreateAsync(request.Name);
    }

    [HttpGet("GetRegistration")]
    public async Task<MessengerInstanceRegistrationInfo> GetRegistration() {
        var result = await this.messengerInstanceRegistrationService.GetRegistrationAsync();
        return result;
    }
}
