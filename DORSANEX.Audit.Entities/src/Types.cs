namespace DORSANEX.Audit.Entities
{
    /// <summary>
    /// Represents action type.
    /// </summary>
    public enum ActionType
    {
        /// <summary>
        /// Zero is the default for an unset field, so unassigned rows read as Unknown.
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// Values follow declaration order; append new members only at the end.
        /// </summary>
        Login,
        Logout,
        Activate,
        Deactivate,
        Create,
        Update,
        Delete,
        PermissionGrant,
        PermissionRevoke,
        MembershipAdd,
        MembershipRemove
    }

    /// <summary>
    /// Represents type of the object the action was performed on.
    /// </summary>
    public enum ObjectType
    {
        Unknown = 0,
        User,
        Group,
        Permission
    }
}
