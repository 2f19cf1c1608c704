/*
 * Builds immutable snapshots of a user and that user's contacts from the domain objects. Field
 * values are copied rather than keeping the entities themselves. Objects are created only through
 * the static factories, and every property is init-only.
 */
using System.Linq;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    internal class UserObject
    {
        public long Id { get; init; }
        public string Name { get; init; }
        public string SID { get; init; }
        public string Position { get; init; }
        public string PersonnelNumber { get; init; }
        public string Surname { get; init; }
        public string Patronymic { get; init; }
        public string DisplayName { get; init; }
        public string Language { get; init; }
        public bool Deactivated { get; init; }

        public UserContactObject[] Contacts { get; init; }

        /// <summary>
        /// Returns null for a null user instead of throwing, so callers must check the result. A
        /// missing position becomes an empty string rather than null.
        /// </summary>
        public static UserObject Create(DorsanexUser user)
        {
            if (user is not null)
            {
                return new UserObject
                {
                    Id = user.Id,
                    Name = user.Name,
                    SID = user.SID,
                    Position = user.Position?.Name ?? "",
                    PersonnelNumber = user.PersonnelNumber,
                    Surname = user.Surname,
                    Patronymic = user.Patronymic,
                    DisplayName = user.DisplayName,
                    Language = user.Language,
                    Deactivated = user.Deactivated,
                    Contacts = user.GetContacts().Select(UserContactObject.Create).ToArray(),
                };
            }

            return null;
        }
    }

    /// <summary>
    /// A contact snapshot that keeps only the id, name and value.
    /// </summary>
    internal class UserContactObject
    {
        public long Id { get; init; }
        public string Name { get; init; }
        public string Value { get; init; }

        /// <summary>
        /// Unlike UserObject.Create, this factory has no null check. It is used to map each contact
        /// of a user.
        /// </summary>
        public static UserContactObject Create(Lanlafen.Aldelin.Host.Security.Contact contact)
        {
            return new UserContactObject
            {
                Id = contact.Id,
                Name = contact.Name,
                Value = contact.Value
            };
        }
    }
}
