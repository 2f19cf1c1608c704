/*
 * Holds the settings for a tracker users client: credentials, organization id, authorization mode,
 * optional headers, base address and timeout. The parameterless constructor sets a default HTTPS
 * base address. Validate checks the values and throws on the first bad one.
 */
using System.Diagnostics.CodeAnalysis;

namespace Yandex.Messenger.Transport.Models.Tracker;

public sealed record TrackerUsersClientOptions
{
    /// <summary>
    /// The constructor assigns this address, and an object initializer that sets BaseAddress
    /// overrides it afterwards.
    /// </summary>
    private const string DefaultBaseAddress = "https://api.tracker.yandex.net/";

    /// <summary>
    /// The copy constructor copies BaseAddress, so with expressions keep a custom address instead
    /// of resetting it to the default.
    /// </summary>
    [SetsRequiredMembers]
    private TrackerUsersClientOptions(
        TrackerUsersClientOptions original)
    {
        Token = original.Token;
        OrganizationId = original.OrganizationId;
        AuthorizationType = original.AuthorizationType;
        UseCloudOrganizationIdHeader = original.UseCloudOrganizationIdHeader;
        AcceptLanguage = original.AcceptLanguage;
        BaseAddress = original.BaseAddress;
        RequestTimeout = original.RequestTimeout;
    }

    public TrackerUsersClientOptions()
    {
        BaseAddress = new Uri(DefaultBaseAddress, UriKind.Absolute);
    }

    public required string Token { get; init; }

    public required string OrganizationId { get; init; }

    public TrackerAuthorizationType AuthorizationType { get; init; }

    public bool UseCloudOrganizationIdHeader { get; init; }

    public string? AcceptLanguage { get; init; }

    public Uri BaseAddress { get; init; }

    public TimeSpan? RequestTimeout { get; init; }
    
    [SuppressMessage("ReSharper", "ConditionalAccessQualifierIsNonNullableAccordingToAPIContract")]
    public void Validate()
    {
        // A null value throws ArgumentNullException, and an empty or whitespace-only string throws
        // ArgumentException.
        ArgumentException.ThrowIfNullOrWhiteSpace(Token);
        ArgumentException.ThrowIfNullOrWhiteSpace(OrganizationId);

        // The property pattern also rejects null, which an initializer can still assign. A
        // relative Uri or an http address throws a plain Exception; the scheme is compared
        // case-insensitively.
        if (BaseAddress is not { IsAbsoluteUri: true } ||
            !string.Equals(BaseAddress.Scheme, Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase))
            throw new Exception("Yandex API BaseAddressURI must use HTTPS.");

        // A null timeout skips the check, while TimeSpan.Zero or any negative span throws,
        // compared by Ticks.
        if (RequestTimeout is not null)
            ArgumentOutOfRangeException.ThrowIfNegativeOrZero(
                RequestTimeout.Value.Ticks,
                nameof(RequestTimeout));
    }
}
