/*
 * Names of the two HttpClient registrations that the Telegram client factory chooses between.
 */
namespace DORSANEX.Messenger.Api;

public static class TelegramBotHttpClientNames
{
	public static string Independent = "Independent";
	
	public static string RunDORSANEXMessengerClient = "RunDORSANEXMessengerClient";
}
