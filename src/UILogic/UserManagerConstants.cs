namespace ValreNex.Classification.UILogic
{
    /// <summary>
    /// Column names of the User Manager's display tables (equal to the grid columns' field names),
    /// the ids of its two panels, the seeded Global group and the default access level.
    /// </summary>
    public class UserManagerConstants
    {
        public const string c_ModifiedColumnName = "Modified";

        public const string c_UsersUserIdColumnName = "UserId";
        public const string c_UsersUsernameColumnName = "Username";
        public const string c_UsersPasswordColumnName = "Password";
        public const string c_UsersReenterPasswordColumnName = "ReenterPassword";
        public const string c_UsersFirstNameColumnName = "FirstName";
        public const string c_UsersLastNameColumnName = "LastName";
        public const string c_UsersOrganizationColumnName = "Organization";
        public const string c_UsersBusinessEmailColumnName = "BusinessEmail";
        public const string c_UsersMobileEmailColumnName = "MobileEmail";
        public const string c_UsersAccessLevelIdColumnName = "AccessLevelId";
        public const string c_UsersAccessLevelColumnName = "AccessLevel";

        public const string c_GroupsGroupIdColumnName = "GroupId";
        public const string c_GroupsGroupNameColumnName = "GroupName";
        public const string c_GroupsDescriptionColumnName = "Description";

        public const string c_AccessLevelRoleIdColumnName = "RoleId";
        public const string c_AccessLevelRoleNameColumnName = "RoleName";

        public const string c_UsersDisplayPanel = "UsersDisplayPanel";
        public const string c_GroupsDisplayPanel = "GroupsDisplayPanel";

        /// <summary> The id of the Global group, seeded in the user store. </summary>
        public const string c_GlobalGroupId = "6f1c2a40-0000-4000-8000-000000000001";

        /// <summary> The id of access level 1, which a new user account gets. </summary>
        public const string c_DefaultUserAccessLevel = "1";
    }
}
