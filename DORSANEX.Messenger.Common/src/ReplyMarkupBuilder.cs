/*
 * Makes the Telegram inline keyboard for a message that has attachments.
 */
using DORSANEX.Messenger.Client.Models;
using Telegram.Bot.Types;
using Telegram.Bot.Types.ReplyMarkups;

namespace DORSANEX.Messenger.Common;

public class ReplyMarkupBuilder
{
    public IReplyMarkup? Build(Attachment[] attachments, long messageId)
    {
        // With no attachments this returns null, so no keyboard is shown. Otherwise it makes one
        // button whose callback data is the message id as text, e.g. 42 gives "42".
        if (attachments.Length == 0) return null;
        return new InlineKeyboardMarkup(InlineKeyboardButton.WithCallbackData(text: "Получить вложения",
                                                                              callbackData: messageId.ToString()));
    }
}
