using System.Data;

using ValreNex.Security.UserManager.Data;

namespace ValreNex.Classification.UILogic
{
    /// <summary>
    /// The User Manager's display data: the users, groups, access levels and group membership as
    /// loaded from the user store, with the dialogue's changes until they are saved. One instance
    /// serves a dialogue; Uninitialize drops it so that the next dialogue loads afresh.
    /// </summary>
    public class UserManagerDisplayManager
    {
        #region Instance

        public static UserManagerDisplayManager GetInstance()
        {
            if (s_Instance == null)
            {
                s_Instance = new UserManagerDisplayManager();
            }

            return s_Instance;
        }

        public void Uninitialize()
        {
            s_Instance = null;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The stored user columns plus Modified, ReenterPassword and the AccessLevel name.
        /// </summary>
        public DataTable UsersDisplayTable
        {
            get
            {
                return m_UsersDisplayTable;
            }
        }

        /// <summary>
        /// The stored group columns plus Modified.
        /// </summary>
        public DataTable GroupsDisplayTable
        {
            get
            {
                return m_GroupsDisplayTable;
            }
        }

        public DataTable AccessLevelTable
        {
            get
            {
                return m_AccessLevelTable;
            }
        }

        #endregion

        #region Public Methods

        public void InitDisplayTables()
        {
            m_UserData = new IoneUserData().ReadUserData();
            m_AccessLevelTable = m_UserData.Tables[IoneUserData.c_AccessLevelsTableName];
            m_GroupMembersTable = m_UserData.Tables[IoneUserData.c_GroupMembersTableName];
            m_GroupsDisplayTable = m_UserData.Tables[IoneUserData.c_GroupsTableName];
            m_UsersDisplayTable = m_UserData.Tables[IoneUserData.c_UsersTableName];

            foreach (DataTable table in new DataTable[] { m_UsersDisplayTable, m_GroupsDisplayTable })
            {
                table.Columns.Add(UserManagerConstants.c_ModifiedColumnName, typeof(string)).DefaultValue = string.Empty;

                foreach (DataRow row in table.Rows)
                {
                    row[UserManagerConstants.c_ModifiedColumnName] = string.Empty;
                }
            }

            m_UsersDisplayTable.Columns.Add(UserManagerConstants.c_UsersReenterPasswordColumnName, typeof(string));
            m_UsersDisplayTable.Columns.Add(UserManagerConstants.c_UsersAccessLevelColumnName, typeof(string));

            foreach (DataRow user in m_UsersDisplayTable.Rows)
            {
                int accessLevelId = int.Parse((string)user[UserManagerConstants.c_UsersAccessLevelIdColumnName]);

                user[UserManagerConstants.c_UsersReenterPasswordColumnName] = user[UserManagerConstants.c_UsersPasswordColumnName];
                user[UserManagerConstants.c_UsersAccessLevelColumnName] = GetAccesLevelNameFromId(accessLevelId);
            }

            m_UserData.AcceptChanges();
        }

        /// <summary>
        /// A new table of the group's current members, as rows of the users table.
        /// </summary>
        public DataTable GetUsersForGroup(string groupId)
        {
            return GetMembershipRows(m_UsersDisplayTable, UserManagerConstants.c_GroupsGroupIdColumnName, groupId);
        }

        /// <summary>
        /// A new table of the groups the user currently belongs to, as rows of the groups table.
        /// </summary>
        public DataTable GetGroupsForUser(string userId)
        {
            return GetMembershipRows(m_GroupsDisplayTable, UserManagerConstants.c_UsersUserIdColumnName, userId);
        }

        public void AddUserToGroup(string groupId, string userId)
        {
            m_GroupMembersTable.Rows.Add(groupId, userId);
        }

        public void RemoveUserFromGroup(string groupId, string userId)
        {
            foreach (DataRow member in m_GroupMembersTable.Select())
            {
                if ((string)member[UserManagerConstants.c_GroupsGroupIdColumnName] == groupId &&
                    (string)member[UserManagerConstants.c_UsersUserIdColumnName] == userId)
                {
                    member.Delete();
                }
            }
        }

        /// <summary>
        /// Undoes the unsaved additions to and removals from one group.
        /// </summary>
        public void RevertGroupMembershipChanges(string groupId)
        {
            foreach (DataRow member in m_GroupMembersTable.Select(null, null, DataViewRowState.Added | DataViewRowState.Deleted))
            {
                DataRowVersion version = (member.RowState == DataRowState.Deleted) ? DataRowVersion.Original : DataRowVersion.Current;

                if ((string)member[UserManagerConstants.c_GroupsGroupIdColumnName, version] == groupId)
                {
                    member.RejectChanges();
                }
            }
        }

        public string GetAccesLevelNameFromId(int accessLevelId)
        {
            DataRow accessLevel = m_AccessLevelTable.Rows.Find(accessLevelId.ToString());

            return (accessLevel == null) ? string.Empty : (string)accessLevel[UserManagerConstants.c_AccessLevelRoleNameColumnName];
        }

        /// <summary>
        /// Writes the users, groups and membership to the user store, then clears the Modified
        /// indicators and accepts the changes. On failure it throws and keeps the changes.
        /// </summary>
        public void SaveChanges()
        {
            new IoneUserData().SaveUserData(m_UsersDisplayTable, m_GroupsDisplayTable, m_GroupMembersTable);

            foreach (DataTable table in new DataTable[] { m_UsersDisplayTable, m_GroupsDisplayTable })
            {
                foreach (DataRow row in table.Rows)
                {
                    if (row.RowState != DataRowState.Deleted)
                    {
                        row[UserManagerConstants.c_ModifiedColumnName] = string.Empty;
                    }
                }
            }

            m_UserData.AcceptChanges();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The current rows of the table (users or groups) that share a current membership with
        /// the given id of the other kind.
        /// </summary>
        private DataTable GetMembershipRows(DataTable table, string memberIdColumnName, string memberId)
        {
            string rowIdColumnName = table.PrimaryKey[0].ColumnName;
            DataTable rows = table.Clone();
            rows.PrimaryKey = new DataColumn[0];

            foreach (DataRow member in m_GroupMembersTable.Select())
            {
                if ((string)member[memberIdColumnName] == memberId)
                {
                    DataRow row = table.Rows.Find(member[rowIdColumnName]);

                    if (row != null && row.RowState != DataRowState.Deleted)
                    {
                        rows.Rows.Add(row.ItemArray);
                    }
                }
            }

            rows.AcceptChanges();

            return rows;
        }

        #endregion

        #region Data

        private static UserManagerDisplayManager s_Instance = null;

        private DataSet m_UserData;
        private DataTable m_UsersDisplayTable;
        private DataTable m_GroupsDisplayTable;
        private DataTable m_AccessLevelTable;
        private DataTable m_GroupMembersTable;

        #endregion
    }
}
