/*
 * Returns the Telegram bot URL for a registration token taken from the route, combined with the id
 * of a stored messenger instance.
 */
using DORSANEX.Core.DO.Repository;
using DORSANEX.Messenger.Common.TelegramWorker;
using DORSANEX.Messenger.Dto;
using Microsoft.AspNetCore.Mvc;

namespace DORSANEX.Messenger.Api.Controllers;

[ApiController]
[Route("api/[controller]")]
public class TelegramUserRegistrationController : ControllerBase {
    private readonly ITelegramBotUrlProvider telegramBotUrlProvider;
    private readonly IReadRepository<MessengerInstance> messengerInstanceRepository;

    public TelegramUserRegistrationController(
        ITelegramBotUrlProvider telegramBotUrlProvider,
        IReadRepository<MessengerInstance> messengerInstanceRepository) {
        this.telegramBotUrlProvider = telegramBotUrlProvider;
        this.messengerInstanceRepository = messengerInstanceRepository;
    }

    [HttpGet("GetBotUrl/{token}")]
    public async Task<string> GetBotUrl(string token) {
        // Takes whichever instance the repository yields first, with no ordering; when none is
        // stored, a null instance id is passed to the URL provider.
        var messengerInstance = this.messengerInstanceRepository.Get().FirstOrDefault();
        var botUrl = await this.telegramBotUrlProvider.GetBotUrlAsync(token, messengerInstance?.InstanceId);
        return botUrl;
    }
}
