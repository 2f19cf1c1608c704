/*
 * License categories; Unknown is zero, so it is the default for an unset value.
 */
namespace Lanlafen.DORSANEX.Contracts;

public enum LicenseType
{
  Unknown,

  Production,

  Trial,

  TrialNoHid,
}
