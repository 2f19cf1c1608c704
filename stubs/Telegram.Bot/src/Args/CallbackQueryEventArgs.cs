// Stand-in for the old Telegram.Bot API: arguments of OnCallbackQuery.
using Telegram.Bot.Types;

namespace Telegram.Bot.Args;

public class CallbackQueryEventArgs : EventArgs
{
    public CallbackQuery CallbackQuery { get; }

    public CallbackQueryEventArgs(CallbackQuery callbackQuery)
    {
        CallbackQuery = callbackQuery;
    }
}
