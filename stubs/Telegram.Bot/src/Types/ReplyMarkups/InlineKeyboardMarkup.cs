// Stand-in for the old Telegram.Bot API: buttons shown under a message.
namespace Telegram.Bot.Types.ReplyMarkups;

public class InlineKeyboardMarkup : IReplyMarkup
{
    /// <summary>
    /// Rows of buttons; one button makes one row of one.
    /// </summary>
    public InlineKeyboardButton[][] InlineKeyboard { get; }

    public InlineKeyboardMarkup(InlineKeyboardButton inlineKeyboardButton)
    {
        InlineKeyboard = [[inlineKeyboardButton]];
    }
}
