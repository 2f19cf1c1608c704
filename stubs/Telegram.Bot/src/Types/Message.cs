// Stand-in for the old Telegram.Bot API: a Bot API message, with the fields the messenger reads.
namespace Telegram.Bot.Types;

public class Message
{
    public int MessageId { get; set; }

    public User From { get; set; }

    public Chat Chat { get; set; }

    public string Text { get; set; }
}
