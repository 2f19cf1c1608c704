// Stand-in for the old Telegram.Bot API: a Bot API chat.
namespace Telegram.Bot.Types;

public class Chat
{
    public long Id { get; set; }
}
