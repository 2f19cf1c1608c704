/*
 * Turns security groups and users into GroupMemberModel items, and maps a sequence of subjects
 * through GetChildren.
 */
using System.Collections.Generic;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface ISecurityDataHelper
    {
        IEnumerable<GroupMemberModel> GetChildren(IEnumerable<Subject> items);

        GroupMemberModel ToGroupModel(Group group);

        GroupMemberModel ToUserModel(DorsanexUser user);

    }
}
