// Stand-in for the old Telegram.Bot API: the press of an inline button.
namespace Telegram.Bot.Types;

public class CallbackQuery
{
    public string Id { get; set; }

    public User From { get; set; }

    /// <summary>
    /// The message the pressed button was attached to.
    /// </summary>
    public Message Message { get; set; }

    /// <summary>
    /// The callback data of the pressed button.
    /// </summary>
    public string Data { get; set; }
}
