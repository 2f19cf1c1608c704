/*
 * Mutable holder for Microsoft identity settings. Settings stays null until something assigns it.
 */
using Lanlafen.Aldelin.Host.Security.Authentication;

namespace Lanlafen.Aldelin.Host.Security.IdentityProviders;

public class MicrosoftIdentitySettingsCache
{
    public MicrosoftIdentitySettingsDto Settings { get; set; }
}
