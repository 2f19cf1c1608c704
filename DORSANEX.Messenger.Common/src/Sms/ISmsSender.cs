/*
 * Contract for sending one text body to one phone number.
 */
namespace DORSANEX.Messenger.Common.Sms;

public interface ISmsSender
{
    Task SendAsync(string phone, string body);
}
