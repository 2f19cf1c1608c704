/*
 * Flat copy of a Contact's id, type, name and value, plus an IsRemoved flag for edits.
 */
using DORSANEX.Core.DO;

namespace Lanlafen.Aldelin.Host.Security
{
  public class ContactModel
  {
    public long Id { get; set; }
    public ContactType Type { get; set; }
    public string Name { get; set; }
    public string Value { get; set; }
    public bool IsRemoved { get; set; }

    public ContactModel()
    {
    }

    /// <inheritdoc />
    public ContactModel(Contact contact)
    {
      // IsRemoved is not taken from the contact, so it stays false; a null contact throws
      // NullReferenceException.
      Id = contact.Id;
      Type = contact.Type;
      Name = contact.Name;
      Value = contact.Value;
    }
  }
}
