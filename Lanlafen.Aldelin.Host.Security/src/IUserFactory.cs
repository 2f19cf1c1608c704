using System.Linq;

namespace Lanlafen.Aldelin.Host.Security
{
    /// <summary>
    /// Defines methods for ORM operations for creation users and groups
    /// </summary>
    public interface IUserFactory
    {
        /// <summary>
        /// Returns a new user model for the caller to fill in before passing it to CreateUser or
        /// UpdateUser.
        /// </summary>
        UserModel CreateUserModel();

        /// <summary>
        /// Creates a user with the given SID; the users query is the set checked for conflicts.
        /// </summary>
        User CreateUser(UserModel userModel, string sid, IQueryable<User> usersQuery);

        /// <summary>
        /// Applies the model to an existing user and returns its identifier; provisioned has the
        /// same meaning as in ISecurityService.
        /// </summary>
        long UpdateUser(UserModel userModel, User user, IQueryable<User> usersQuery, bool provisioned = false);
    }
}
