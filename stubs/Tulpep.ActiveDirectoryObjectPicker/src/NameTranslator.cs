// Stand-in for Tulpep.ActiveDirectoryObjectPicker.NameTranslator: turns a user principal name into
// the down-level DOMAIN\user form through the account's security identifier.
using System.Security.Principal;

namespace Tulpep.ActiveDirectoryObjectPicker
{
  public static class NameTranslator
  {
    public static string TranslateUpnToDownLevel(string upn)
    {
      var sid = (SecurityIdentifier)new NTAccount(upn).Translate(typeof(SecurityIdentifier));
      return ((NTAccount)sid.Translate(typeof(NTAccount))).Value;
    }
  }
}
