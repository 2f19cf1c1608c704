// Stand-in for the old Telegram.Bot API: arguments of OnReceiveGeneralError.
namespace Telegram.Bot.Args;

public class ReceiveGeneralErrorEventArgs : EventArgs
{
    public Exception Exception { get; }

    public ReceiveGeneralErrorEventArgs(Exception exception)
    {
        Exception = exception;
    }
}
