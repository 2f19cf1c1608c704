// Stand-in for the old Telegram.Bot API: arguments of OnReceiveError.
using Telegram.Bot.Exceptions;

namespace Telegram.Bot.Args;

public class ReceiveErrorEventArgs : EventArgs
{
    public ApiRequestException ApiRequestException { get; }

    public ReceiveErrorEventArgs(ApiRequestException apiRequestException)
    {
        ApiRequestException = apiRequestException;
    }
}
