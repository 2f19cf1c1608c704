/*
 * An immutable user record read from JSON, with each property bound to a camelCase JSON name by
 * JsonPropertyName. Every property is nullable, so a member missing from the payload stays null
 * and can be told apart from false, zero or an empty string.
 */
using System.Text.Json.Serialization;

namespace Yandex.Messenger.Transport.Models.Tracker;

public sealed record TrackerUser
{
    /// <summary>
    /// This copy constructor backs with expressions and must list every property: a property added
    /// to the record without a matching line here is lost in copies.
    /// </summary>
    private TrackerUser(
        TrackerUser original)
    {
        Self = original.Self;
        Uid = original.Uid;
        Login = original.Login;
        TrackerUid = original.TrackerUid;
        PassportUid = original.PassportUid;
        CloudUid = original.CloudUid;
        FirstName = original.FirstName;
        LastName = original.LastName;
        Display = original.Display;
        Email = original.Email;
        External = original.External;
        HasLicense = original.HasLicense;
        Dismissed = original.Dismissed;
        UseNewFilters = original.UseNewFilters;
        DisableNotifications = original.DisableNotifications;
        FirstLoginDate = original.FirstLoginDate;
        LastLoginDate = original.LastLoginDate;
        WelcomeMailSent = original.WelcomeMailSent;
    }

    public TrackerUser()
    {
    }
    
    [JsonPropertyName("self")]
    public string? Self { get; init; }
    
    /// <summary>
    /// Uid, TrackerUid and PassportUid are numeric, while CloudUid is a string; each is read from
    /// its own JSON member and none is derived from another.
    /// </summary>
    [JsonPropertyName("uid")]
    public long? Uid { get; init; }
    
    [JsonPropertyName("login")]
    public string? Login { get; init; }
    
    [JsonPropertyName("trackerUid")]
    public long? TrackerUid { get; init; }
    
    [JsonPropertyName("passportUid")]
    public long? PassportUid { get; init; }
    
    [JsonPropertyName("cloudUid")]
    public string? CloudUid { get; init; }
    
    [JsonPropertyName("firstName")]
    public string? FirstName { get; init; }
    
    [JsonPropertyName("lastName")]
    public string? LastName { get; init; }
    
    [JsonPropertyName("display")]
    public string? Display { get; init; }
    
    [JsonPropertyName("email")]
    public string? Email { get; init; }

    /// <summary>
    /// A null flag means the payload left it out, which is different from false.
    /// </summary>
    [JsonPropertyName("external")]
    public bool? External { get; init; }
    
    [JsonPropertyName("hasLicense")]
    public bool? HasLicense { get; init; }
    
    [JsonPropertyName("dismissed")]
    public bool? Dismissed { get; init; }
    
    [JsonPropertyName("useNewFilters")]
    public bool? UseNewFilters { get; init; }
    
    [JsonPropertyName("disableNotifications")]
    public bool? DisableNotifications { get; init; }
    
    /// <summary>
    /// Login dates are kept as raw strings; nothing here parses them, so callers must parse the
    /// format themselves.
    /// </summary>
    [JsonPropertyName("firstLoginDate")]
    public string? FirstLoginDate { get; init; }
    
    [JsonPropertyName("lastLoginDate")]
    public string? LastLoginDate { get; init; }
    
    [JsonPropertyName("welcomeMailSent")]
    public bool? WelcomeMailSent { get; init; }
}
