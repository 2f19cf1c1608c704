// Stand-in for the old Telegram.Bot API: the target chat of a request, given as a number or a chat.
namespace Telegram.Bot.Types;

public class ChatId
{
    public long Identifier { get; }

    public ChatId(long identifier)
    {
        Identifier = identifier;
    }

    public static implicit operator ChatId(long identifier) => new(identifier);

    public static implicit operator ChatId(Chat chat) => new(chat.Id);

    public override string ToString() => Identifier.ToString(System.Globalization.CultureInfo.InvariantCulture);
}
