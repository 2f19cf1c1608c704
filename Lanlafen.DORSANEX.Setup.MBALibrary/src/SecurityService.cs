using System.Security.Principal;

namespace Lanlafen.DORSANEX.Setup.MBALibrary;

/// <summary>
/// Вспомогательные методы для безопасности.
/// </summary>
internal static class SecurityService
{
  /// <summary>
  /// Полное имя системного пользователя.
  /// </summary>
  internal static string SystemUserNameFull =>
    new SecurityIdentifier(WellKnownSidType.LocalSystemSid, null).Translate(typeof(NTAccount)).Value;
}
