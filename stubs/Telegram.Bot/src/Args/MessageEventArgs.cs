// Stand-in for the old Telegram.Bot API: arguments of OnMessage.
using Telegram.Bot.Types;

namespace Telegram.Bot.Args;

public class MessageEventArgs : EventArgs
{
    public Message Message { get; }

    public MessageEventArgs(Message message)
    {
        Message = message;
    }
}
