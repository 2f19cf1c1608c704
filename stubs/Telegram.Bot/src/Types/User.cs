// Stand-in for the old Telegram.Bot API: a Bot API user.
namespace Telegram.Bot.Types;

public class User
{
    public long Id { get; set; }
}
