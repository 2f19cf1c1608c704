namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// A member of a group as shown in the security screens: a group or a user.
    /// </summary>
    public class GroupMemberModel
    {
        /// <summary>
        /// True for a user, false for a group.
        /// </summary>
        public bool IsUser { get; set; }

        public long Id { get; set; }

        public string Name { get; set; }

        public string DisplayName { get; set; }

        /// <summary>
        /// Group description; empty for a user.
        /// </summary>
        public string Description { get; set; }

        public string Surname { get; set; }

        public string Patronymic { get; set; }

        public string PersonnelNumber { get; set; }

        public string PositionName { get; set; }
    }
}
