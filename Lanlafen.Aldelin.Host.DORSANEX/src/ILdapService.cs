/*
 * Directory lookups under domain credentials: one user by object SID, all users, or a SID by login
 * name.
 */
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface ILdapService
    {
        ActiveDirectoryUser GetUser(DomainCredentials domainCredentials, string objectSid);
        ActiveDirectoryUser[] GetUsers(DomainCredentials domainCredentials);
        string GetSidByLogin(DomainCredentials domainCredentials, string login);
    }
}
