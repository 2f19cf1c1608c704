/*
 * Hands out an HttpClient for the Telegram bot, picking one of two named client registrations from
 * the UseRunDORSANEXMessenger option.
 */
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Messenger.Core.Options;
using Microsoft.Extensions.Options;
using Telegram.Bot;

namespace DORSANEX.Messenger.Api;

public class TelegramHttpClientFactory : ITelegramHttpClientFactory
{
	private readonly IHttpClientFactory httpClientFactory; 
	private readonly IInScopeExecutor<IOptionsSnapshot<RunDORSANEXMessengerOptions>> optionsExecutor;

	public HttpClient CreateClient()
	{
		// The option is read on every call rather than once at construction, so the choice follows
		// the current value.
		var useRunDORSANEXMessenger = this.optionsExecutor.ExecuteRead(snapshot => snapshot.Value.UseRunDORSANEXMessenger);
		if (useRunDORSANEXMessenger)
		{
			return this.httpClientFactory.CreateClient(TelegramBotHttpClientNames.RunDORSANEXMessengerClient);
		}
		
		// When the flag is false, the Independent registration is used.
		return this.httpClientFactory.CreateClient(TelegramBotHttpClientNames.Independent);
	}

	public TelegramHttpClientFactory(IHttpClientFactory httpClientFactory,
		IInScopeExecutor<IOptionsSnapshot<RunDORSANEXMessengerOptions>> optionsExecutor)
	{
		this.httpClientFactory = httpClientFactory;
		this.optionsExecutor = optionsExecutor;
	}
}
