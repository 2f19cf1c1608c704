// Stand-in for Tulpep.ActiveDirectoryObjectPicker.ObjectTypes: the kinds of directory object the
// picker offers.
using System;

namespace Tulpep.ActiveDirectoryObjectPicker
{
  [Flags]
  public enum ObjectTypes
  {
    Users = 1,
    All = Users
  }
}
