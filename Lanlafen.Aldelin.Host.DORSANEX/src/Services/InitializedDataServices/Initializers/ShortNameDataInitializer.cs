/*
 * Fills in a short display name for users whose DisplayName is empty. The name is built from the
 * surname, name and patronymic parts and falls back to the SID.
 */
using System.Linq;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX.Services.InitializedDataServices.Initializers
{
    [DataInitializer("ShortName")]
    public class ShortNameDataInitializer : IDataInitializer
    {
        private readonly IUserStore securityService;

        public ShortNameDataInitializer(IUserStore securityService)
        {
            this.securityService = securityService;
        }

        string GetSurnamePart(User user)
        {
            if (!string.IsNullOrEmpty(user.Surname)) 
                return user.Surname;
            return null;
        }

        string GetNamePart(User user)
        {
            if (string.IsNullOrEmpty(user.Name))
                return null;
            if (string.IsNullOrEmpty(user.Surname))
                return user.Name;
            // When a surname is present the name shrinks to its first letter plus a dot; without a
            // surname the full name is kept.
            return $"{user.Name[0]}.";
        }

        string GetPatronymicPart(User user)
        {
            if (string.IsNullOrEmpty(user.Patronymic))
                return null;
            if (string.IsNullOrEmpty(user.Surname) && string.IsNullOrEmpty(user.Name)) 
                return user.Patronymic;
            // A surname without a name drops the patronymic altogether; otherwise the patronymic
            // becomes an initial. So all three parts give "Surname N. P." and a name plus
            // patronymic gives "Name P.".
            if (!string.IsNullOrEmpty(user.Surname) && string.IsNullOrEmpty(user.Name)) 
                return null;
            return $"{user.Patronymic[0]}.";
        }

        string GetShortName(User user)
        {
            var sn = GetSurnamePart(user);
            var nm = GetNamePart(user);
            var ptr = GetPatronymicPart(user);

            var value = string.Join(" ", new [] { sn, nm, ptr }.Where(x => x != null));
            // Null parts are skipped before joining, so a user with every part empty yields an
            // empty string and the SID is used instead.
            if(!string.IsNullOrWhiteSpace(value))
                return value;
            return user.SID;
        }

        public void OnInitialize()
        {
            foreach (var user in securityService.GetUsersQuery<User>(false).Where(x => string.IsNullOrEmpty(x.DisplayName)))
            {
                var displayName = GetShortName(user);
                user.SetProperty("DisplayName", displayName);
            }
        }

        public void OnStart()
        {
        }
    }
}
