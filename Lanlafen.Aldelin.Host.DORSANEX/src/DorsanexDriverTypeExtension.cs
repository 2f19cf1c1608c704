/*
 * Extends DorsanexDriverType with a check that returns true only for the Module value and false
 * for every other value.
 */
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public static class DorsanexDriverTypeExtension
  {
    public static bool IsModuleType(this DorsanexDriverType dorsanexDriverType)
    {
      switch (dorsanexDriverType)
      {
        case DorsanexDriverType.Module:
          return true;
        default:
          return false;
      }
    }
  }
}
