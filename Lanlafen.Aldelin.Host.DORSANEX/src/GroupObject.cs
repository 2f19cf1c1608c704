/*
 * Flat copy of a Group's identity fields made by Create; a null group yields null rather than an
 * empty object, so callers must handle null.
 */
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    internal class GroupObject
    {
        public long Id { get; init; }

        public string SID { get; init; }

        public string Name { get; init; }

        public string DisplayName { get; init; }

        public string Description { get; init; }

        public static GroupObject Create(Group group)
            => group != null
                ? new GroupObject()
                {
                    Id = group.Id,
                    SID = group.SID,
                    Name = group.Name,
                    DisplayName = group.DisplayName,
                    Description = group.Description
                }
                : null;
    }
}
