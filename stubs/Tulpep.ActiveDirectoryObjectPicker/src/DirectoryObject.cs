// Stand-in for Tulpep.ActiveDirectoryObjectPicker.DirectoryObject: the object the picker returns.
namespace Tulpep.ActiveDirectoryObjectPicker
{
  public class DirectoryObject
  {
    /// <summary>Down-level account name (DOMAIN\user).</summary>
    public string Name { get; }

    /// <summary>User principal name (user@domain), empty when the account was given down-level.</summary>
    public string Upn { get; }

    public DirectoryObject(string name, string upn)
    {
      Name = name;
      Upn = upn;
    }
  }
}
