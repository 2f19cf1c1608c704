// Stand-in for the old Telegram.Bot API: an error answer of the Bot API.
namespace Telegram.Bot.Exceptions;

public class ApiRequestException : Exception
{
    /// <summary>
    /// The Bot API's error_code, or the HTTP status when the answer carried none.
    /// </summary>
    public int ErrorCode { get; }

    public ApiRequestException(string message, int errorCode) : base(message)
    {
        ErrorCode = errorCode;
    }
}
