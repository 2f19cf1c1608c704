/*
 * Exposes local users to a SCIM service as Core2EnterpriseUser objects, limited to one identity
 * provider through the user-extension record that links a local user to that provider. Reads share
 * a single query that joins users to their extension and contacts, then groups the rows back into
 * one SCIM user each, so callers can still filter it before it runs. Writes map the SCIM user onto
 * a DorsanexUserModel and pass it to the security services, then reconcile email and phone
 * contacts and the extension record. Create returns the user read back through the same query, so
 * the result carries the stored SID and metadata.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.SCIM;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX.Services.SCIM
{
    public class Core2UserRepository
    {
        private readonly IUserStore userStore;
        private readonly ISecurityService securityService;
        private readonly SecurityManagmentService securityManagmentService;

        public Core2UserRepository(IUserStore userStore, ISecurityService securityService, SecurityManagmentService securityManagmentService)
        {
            this.userStore = userStore;
            this.securityService = securityService;
            this.securityManagmentService = securityManagmentService;
        }
    
        /// <summary>
        /// Only core fields travel this way, and Blocked is the inverse of Active; contacts, user
        /// name, external identifier and timestamps are written separately by the callers.
        /// </summary>
        private static UserModel MapToUserModel(Core2EnterpriseUser user)
        {
            return new DorsanexUserModel
            {
                DisplayName = user.DisplayName,
                Name = user.Name?.GivenName,
                Surname = user.Name?.FamilyName,
                Language = user.PreferredLanguage,
                PersonnelNumber = user.EnterpriseExtension.EmployeeNumber,
                Blocked = !user.Active
            };
        }

        /// <summary>
        /// Pairs the local numeric key, which update and delete calls need, with the SCIM view,
        /// whose Identifier is the user's SID.
        /// </summary>
        private class UserWithId
        {
            public long Id { get; set; }

            public Core2EnterpriseUser User { get; set; }
        }

        /// <summary>
        /// The inner join drops users with no extension for this provider. The left join keeps
        /// users without contacts and yields one row per contact. Grouping on user and extension
        /// folds those rows back into one result per user. Emails and phones are then split by
        /// contact type, and the contact's Name becomes the SCIM item type.
        /// </summary>
        private IQueryable<UserWithId> GetWithId(long identityProviderId)
        {
            return userStore.GetUsersQuery<DorsanexUser>()
                .Join(Query.All<UserExtension>().Where(x => x.IdentityProvider.Id == identityProviderId),
                    x => x,
                    y => y.User,
                    (x, y) => new
                    {
                        user = x,
                        ext = y
                    })
                .LeftJoin(Query.All<Contact>(),
                    x => x.user,
                    y => y.User,
                    (x, y) => new
                    {
                        x.user,
                        x.ext,
                        contact = y
                    })
                .GroupBy(x => new { x.user, x.ext })
                .Select(x => new UserWithId {
                    Id = x.Key.user.Id,
                    User = new Core2EnterpriseUser
                    {
                        Identifier = x.Key.user.SID,
                        Active = !x.Key.user.Deactivated,
                        DisplayName = x.Key.user.DisplayName,
                        Name = new Name
                        {
                            GivenName = x.Key.user.Name,
                            FamilyName = x.Key.user.Surname,
                            Formatted = x.Key.user.Name + " " + x.Key.user.Surname
                        },
                        UserName = x.Key.ext.UserName,
                        ExternalIdentifier = x.Key.ext.ExternalIdentifier,
                        Metadata = new Core2Metadata
                        {
                            Created = x.Key.ext.Created.UtcDateTime,
                            LastModified = x.Key.ext.LastModified.UtcDateTime
                        },
                        EnterpriseExtension = new ExtensionAttributeEnterpriseUser2
                        {
                            EmployeeNumber = x.Key.user.PersonnelNumber
                        },
                        ElectronicMailAddresses = x.Where(y => y.contact.Type == ContactType.Email)
                            .Select(y => new ElectronicMailAddress
                            {
                                ItemType = y.contact.Name,
                                Value = y.contact.Value
                            }),
                        PhoneNumbers = x.Where(y => y.contact.Type == ContactType.Phone).Select(y => new PhoneNumber
                        {
                            ItemType = y.contact.Name,
                            Value = y.contact.Value
                        })
                    }
                });
        }

        /// <summary>
        /// Matches on SID among this provider's users and returns null when none matches.
        /// </summary>
        private UserWithId GetWithId(string identifier, long identityProviderId)
        {
            return GetWithId(identityProviderId).FirstOrDefault(x => x.User.Identifier == identifier);
        }

        private void CreateUserExtension(User dorsanexUser, Core2EnterpriseUser user, long identityProviderId)
        {
            // Loads the provider by key so the new extension can reference it.
            var idp = Query.Single<IdentityProvider>(identityProviderId);

            securityService.CreateUserExtension(idp, dorsanexUser, user.Metadata.Created, user.UserName, user.ExternalIdentifier, user.Metadata.LastModified);
        }

        private void UpdateUserExtension(long userId, Core2EnterpriseUser user)
        {
            securityService.UpdateUserExtension(userId, user.UserName, user.ExternalIdentifier, user.Metadata.LastModified);
        }

        /// <summary>
        /// Returns the deferred query, so nothing runs until the caller enumerates it.
        /// </summary>
        public IQueryable<Core2EnterpriseUser> Get(long identityProviderId)
        {
            return GetWithId(identityProviderId).Select(x => x.User);
        }

        public Core2EnterpriseUser Get(string identifier, long identityProviderId)
        {
            return GetWithId(identifier, identityProviderId)?.User;
        }

        /// <summary>
        /// A null email or phone collection skips that contact type entirely. Removals are gathered
        /// in contactsToRemove and applied only after both types have been processed.
        /// </summary>
        private void UpdateContacts(long dorsanexUser, Core2EnterpriseUser user)
        {
            var contactsToRemove = new HashSet<long>();
        
            var existingContacts = Query.All<Contact>().Where(x => x.User.Id == dorsanexUser).ToList();

            if (user.ElectronicMailAddresses != null)
            {
                ProcessContacts(ContactType.Email, existingContacts.Where(x => x.Type == ContactType.Email), user.ElectronicMailAddresses);
            }

            if (user.PhoneNumbers != null)
            {
                ProcessContacts(ContactType.Phone, existingContacts.Where(x => x.Type == ContactType.Phone), user.PhoneNumbers);
            }

            foreach (var item in contactsToRemove)
            {
                securityManagmentService.RemoveContact(item);
            }
            
            void ProcessContacts<T>(ContactType type, IEnumerable<Contact> contactsOfType, IEnumerable<T> inputContacts) where T: TypedValue
            {
                // Existing contacts are paired with incoming values by matching contact Name to
                // ItemType. Paired items are compared by Value, which yields the add, update and
                // remove sets handled below.
                var diff = CollectionDiffHelper.GetDiff(contactsOfType.ToList(), inputContacts.ToList(), (x, y) => x.Name == y.ItemType, (x, y) => x.Value == y.Value);

                foreach (var item in diff.Add)
                {
                    securityManagmentService.AddContact(dorsanexUser, new ContactModel
                    {
                        Name = item.ItemType,
                        Type = type,
                        Value = item.Value
                    });
                }

                foreach (var item in diff.Update)
                {
                    // The stored name is kept and only the incoming value is applied.
                    securityManagmentService.SetContactData(item.InitialItem, new ContactModel
                    {
                        Name = item.InitialItem.Name,
                        Value = item.InItem.Value
                    });
                }

                foreach (var item in diff.Remove)
                {
                    // Only the key is kept here, and the removal itself is deferred to the loop in
                    // the enclosing method.
                    contactsToRemove.Add(item.Id);
                }
            }
        }

        public Core2EnterpriseUser Create(Core2EnterpriseUser user, long identityProviderId)
        {
            var userModel = MapToUserModel(user);

            // CreateUser returns the new key. The entity is then loaded because the extension
            // needs it, and the final read needs its SID.
            var id = securityService.CreateUser(userModel);
            var dorsanexUser = userStore.GetUser<User>(id);

            UpdateContacts(dorsanexUser.Id, user);
            // The extension must exist before the read below, since that query inner-joins on it
            // and would otherwise return null.
            CreateUserExtension(dorsanexUser, user, identityProviderId);

            return Get(dorsanexUser.SID, identityProviderId);
        }

        public void Update(Core2EnterpriseUser user, long identityProviderId)
        {
            // Throws when the SID is not linked to this provider. Users from another provider are
            // therefore never updated here.
            var stored = GetWithId(user.Identifier, identityProviderId) ?? throw new InvalidOperationBusinessException($"User with SID {user.Identifier} not found in IdP {identityProviderId}");

            var userModel = MapToUserModel(user);
            // Setting the key makes UpdateUser target the stored record rather than create one.
            userModel.Id = stored.Id;

            var id = securityService.UpdateUser(userModel, false);

            // The active state is applied explicitly from the SCIM Active flag after the core
            // update.
            if (user.Active)
            {
                securityService.ActivateUser(id, true);
            }
            else
            {
                securityService.DeactivateUser(id, true);
            }

            UpdateUserExtension(id, user);
            // Contacts are reconciled against the local key returned by UpdateUser.
            UpdateContacts(id, user);
        }

        public void Delete(string identifier, long identityProviderId)
        {
            // An unknown identifier is ignored, so repeating a delete does not fail.
            var stored = GetWithId(identifier, identityProviderId);

            if (stored != null)
            {
                securityService.DropUser(stored.Id);
            }
        }
    }
}
