// Stand-in for Tulpep.ActiveDirectoryObjectPicker.Locations: where the picker looks for objects.
using System;

namespace Tulpep.ActiveDirectoryObjectPicker
{
  [Flags]
  public enum Locations
  {
    JoinedDomain = 1,
    All = JoinedDomain
  }
}
