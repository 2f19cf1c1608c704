/*
 * Compares two versions by major and minor only, treating two nulls as equal and a single null as
 * unequal.
 */
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public static class UpgradeVersionExtensions
  {
    public static bool IsUpgradeVersionEquals(this System.Version realVersion, System.Version descriptedVersion)
    {
      if (realVersion == null && descriptedVersion == null) {
        return true;
      }
      if (realVersion == null || descriptedVersion == null) {
        return false;
      }

      // Build and revision are ignored, so a stored 7.1.5 matches 7.1.
      return realVersion.Minor == descriptedVersion.Minor && realVersion.Major == descriptedVersion.Major;
    }
  }
}
