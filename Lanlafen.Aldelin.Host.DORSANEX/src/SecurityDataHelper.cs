/*
 * Turns security subjects into flat member models for display, with one mapping for groups and one
 * for users; GetChildren combines them with groups first.
 */
using System.Linq;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    internal class SecurityDataHelper : ISecurityDataHelper
    {
        public System.Collections.Generic.IEnumerable<GroupMemberModel> GetChildren(System.Collections.Generic.IEnumerable<Security.Subject> items)
        {
            // Groups sorted by display name come first, then DorsanexUser items sorted the same
            // way. Subjects of any other type are left out. Union yields the first sequence before
            // the second, so groups stay ahead of users.
            return items.OfType<Group>().OrderBy(group => group.DisplayName).Select(ToGroupModel).ToArray()
                .Union(items.OfType<DorsanexUser>().OrderBy(user => user.DisplayName).Select(ToUserModel).ToArray()).ToArray();
        }

        public GroupMemberModel ToGroupModel(Group group)
        {
            // A group's Name fills both Name and DisplayName.
            return new GroupMemberModel
            {
                IsUser = false,
                Id = group.Id,
                Name = group.Name,
                DisplayName = group.Name,
                Description = group.Description
            };
        }

        public GroupMemberModel ToUserModel(DorsanexUser user)
        {
            return new GroupMemberModel
            {
                IsUser = true,
                Id = user.Id,
                DisplayName = user.DisplayName,
                Surname = user.Surname,
                Name = user.Name,
                Patronymic = user.Patronymic,
                PersonnelNumber = user.PersonnelNumber,
                PositionName = user.Position?.Name
            };
        }
    }
}
