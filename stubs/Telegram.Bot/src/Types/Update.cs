// Stand-in for the old Telegram.Bot API: one item of a getUpdates answer.
namespace Telegram.Bot.Types;

public class Update
{
    public int UpdateId { get; set; }

    public Message Message { get; set; }

    public CallbackQuery CallbackQuery { get; set; }
}
