/*
 * Channels a recipient can use; Unknown is the zero default.
 */
namespace DORSANEX.Messenger.Client.Models;

public enum MessageTransportType
{
	Unknown		= 0,
	Sms			= 1,
	Email		= 2,
	Telegram	= 3,
	Web			= 4,
	Yandex		= 5,
	WhatsApp	= 6,
	Gpt			= 7,
	Maks		= 8
}
