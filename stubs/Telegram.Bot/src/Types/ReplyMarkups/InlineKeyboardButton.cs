// Stand-in for the old Telegram.Bot API: an inline button.
namespace Telegram.Bot.Types.ReplyMarkups;

public class InlineKeyboardButton
{
    public string Text { get; set; }

    /// <summary>
    /// Sent back to the bot in a callback query when the button is pressed.
    /// </summary>
    public string CallbackData { get; set; }

    public static InlineKeyboardButton WithCallbackData(string text, string callbackData) =>
        new() { Text = text, CallbackData = callbackData };
}
