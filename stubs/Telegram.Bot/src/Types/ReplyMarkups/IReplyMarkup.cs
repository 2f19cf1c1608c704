// Stand-in for the old Telegram.Bot API: a keyboard sent along with a message.
namespace Telegram.Bot.Types.ReplyMarkups;

public interface IReplyMarkup
{
}
