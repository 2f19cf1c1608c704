namespace DORSANEX.Messenger.Core.Options;

/// <summary>
/// Whether messages and Telegram traffic go through the RunDORSANEX messenger relay, and where it
/// is. The host patches these settings as a whole (its own copy of this class).
/// </summary>
public class RunDORSANEXMessengerOptions
{
    public bool UseRunDORSANEXMessenger { get; set; }

    public string RunDORSANEXMessengerUrl { get; set; } = "https://messenger.example";
}
