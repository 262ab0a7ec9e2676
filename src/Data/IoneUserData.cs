/*
 * Keeps users, groups, memberships and access levels in one XML file in the application's base
 * directory, always read into a fixed schema of string tables. Saving reads the whole file and
 * merges each changed row of the given users, groups and members tables into it by key. It then
 * checks the merged users and groups for a name held by two ids, drops memberships whose user or
 * group is gone, and writes the whole set back. A duplicate name throws before the write, so the
 * file is left as it was.
 */
using System;
using System.Data;
using System.IO;

namespace ValreNex.Security.UserManager.Data
{
    /// <summary>
    /// The user store: a DataSet XML file beside the program with the users, groups, group members
    /// and access levels, read and written whole.
    /// </summary>
    public class IoneUserData
    {
        #region Constants

        public const string c_DuplicateUserExceptionMsg = "duplicate username";
        public const string c_DuplicateGroupExceptionMsg = "duplicate group name";

        public const string c_FileName = "UserData.xml";
        public const string c_UsersTableName = "Users";
        public const string c_GroupsTableName = "Groups";
        public const string c_GroupMembersTableName = "GroupMembers";
        public const string c_AccessLevelsTableName = "AccessLevels";

        #endregion

        #region Public Methods

        public DataSet ReadUserData()
        {
            DataSet userData = CreateUserDataSet();
            // IgnoreSchema reads the file into the schema built above, so only these columns are
            // filled. AcceptChanges marks the loaded rows Unchanged, so later deletes mark them
            // rather than remove them.
            userData.ReadXml(FilePath, XmlReadMode.IgnoreSchema);
            userData.AcceptChanges();

            return userData;
        }

        /// <summary>
        /// Writes the added, modified and deleted rows of the three tables into the store. Throws
        /// DuplicateUserDataException, and writes nothing, when a saved user or group name is held
        /// by another id, ignoring case.
        /// </summary>
        public void SaveUserData(DataTable users, DataTable groups, DataTable groupMembers)
        {
            DataSet userData = ReadUserData();
            DataTable storedUsers = userData.Tables[c_UsersTableName];
            DataTable storedGroups = userData.Tables[c_GroupsTableName];

            MergeChanges(storedUsers, users);
            MergeChanges(storedGroups, groups);
            MergeChanges(userData.Tables[c_GroupMembersTableName], groupMembers);
            // Accepting here removes deleted rows, so the duplicate check compares only rows that
            // will be written, and a name freed by a deletion in the same save can be reused.
            userData.AcceptChanges();

            // For example, if the users table holds an added user u2 named Alice and the file has
            // u1 named alice, this throws with the message "duplicate username: Alice".
            CheckForDuplicates(storedUsers, users, "Username", c_DuplicateUserExceptionMsg);
            CheckForDuplicates(storedGroups, groups, "GroupName", c_DuplicateGroupExceptionMsg);

            // Deleted users and groups leave every membership they had.
            foreach (DataRow member in userData.Tables[c_GroupMembersTableName].Select())
            {
                // Find works on the primary key, so a membership survives only while both its
                // UserId and its GroupId still name stored rows.
                if (storedUsers.Rows.Find(member["UserId"]) == null || storedGroups.Rows.Find(member["GroupId"]) == null)
                {
                    member.Delete();
                }
            }
            userData.AcceptChanges();

            userData.WriteXml(FilePath);
        }

        #endregion

        #region Private Methods

        private static string FilePath
        {
            get
            {
                return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, c_FileName);
            }
        }

        private static DataSet CreateUserDataSet()
        {
            DataSet userData = new DataSet("UserData");

            // Every column is a string defaulting to empty. Users, Groups and AccessLevels are
            // keyed by their first column, and GroupMembers has no key.
            AddTable(userData, c_UsersTableName, true, "UserId", "Username", "Password", "FirstName", "LastName",
                     "Organization", "BusinessEmail", "MobileEmail", "AccessLevelId");
            AddTable(userData, c_GroupsTableName, true, "GroupId", "GroupName", "Description");
            AddTable(userData, c_GroupMembersTableName, false, "GroupId", "UserId");
            AddTable(userData, c_AccessLevelsTableName, true, "RoleId", "RoleName");

            return userData;
        }

        /// <summary>
        /// Adds a table of string columns; a keyed table's first column is its primary key.
        /// </summary>
        private static void AddTable(DataSet userData, string tableName, bool keyed, params string[] columnNames)
        {
            DataTable table = userData.Tables.Add(tableName);

            foreach (string columnName in columnNames)
            {
                // Because of the empty default, rows made with NewRow hold empty strings rather
                // than DBNull.
                table.Columns.Add(columnName, typeof(string)).DefaultValue = string.Empty;
            }

            if (keyed)
            {
                table.PrimaryKey = new DataColumn[] { table.Columns[0] };
            }
        }

        /// <summary>
        /// Applies each added, modified or deleted row to the stored row of the same key (a table
        /// without a primary key is keyed by all its columns).
        /// </summary>
        private static void MergeChanges(DataTable storedTable, DataTable changes)
        {
            DataColumn[] keys = storedTable.PrimaryKey;

            if (keys.Length == 0)
            {
                // GroupMembers has no key, so a membership is matched on both its GroupId and its
                // UserId.
                keys = new DataColumn[storedTable.Columns.Count];
                storedTable.Columns.CopyTo(keys, 0);
            }

            foreach (DataRow change in changes.Rows)
            {
                if (change.RowState == DataRowState.Unchanged)
                {
                    continue;
                }

                if (change.RowState == DataRowState.Deleted)
                {
                    // A deleted row's current values cannot be read, so it is found by its
                    // original key. A row already missing from the store is skipped.
                    DataRow deletedRow = FindRow(storedTable, keys, change, DataRowVersion.Original);

                    if (deletedRow != null)
                    {
                        deletedRow.Delete();
                    }

                    continue;
                }

                // Added and modified rows are matched on their current key, and no match makes a
                // new stored row.
                DataRow row = FindRow(storedTable, keys, change, DataRowVersion.Current);
                bool isNew = (row == null);

                if (isNew)
                {
                    row = storedTable.NewRow();
                }

                foreach (DataColumn column in storedTable.Columns)
                {
                    // Values are copied by column name, so the changes table must contain every
                    // stored column.
                    row[column] = change[column.ColumnName];
                }

                if (isNew)
                {
                    storedTable.Rows.Add(row);
                }
            }
        }

        private static DataRow FindRow(DataTable storedTable, DataColumn[] keys, DataRow change, DataRowVersion version)
        {
            foreach (DataRow row in storedTable.Rows)
            {
                bool found = (row.RowState != DataRowState.Deleted);

                foreach (DataColumn key in keys)
                {
                    // Matching is exact and case-sensitive on every key column. For example,
                    // stored member (g1, u1) matches a change (g1, u1) but not (g1, u2).
                    found = found && row[key].Equals(change[key.ColumnName, version]);
                }

                if (found)
                {
                    return row;
                }
            }

            return null;
        }

        private static void CheckForDuplicates(DataTable storedTable, DataTable changes, string nameColumn, string exceptionMsg)
        {
            // The id is the first primary-key column, so only keyed tables can be checked.
            DataColumn idColumn = storedTable.PrimaryKey[0];

            foreach (DataRow change in changes.Rows)
            {
                if (change.RowState != DataRowState.Added && change.RowState != DataRowState.Modified)
                {
                    continue;
                }

                string name = (string)change[nameColumn];

                foreach (DataRow row in storedTable.Rows)
                {
                    // A row with the changed row's own id is skipped, so a rename does not collide
                    // with itself. Two changes that give different ids the same name both sit in
                    // the merged table, so the first of them throws.
                    if (!row[idColumn].Equals(change[idColumn.ColumnName]) &&
                        string.Equals((string)row[nameColumn], name, StringComparison.OrdinalIgnoreCase))
                    {
                        throw new DuplicateUserDataException(exceptionMsg + ": " + name, name);
                    }
                }
            }
        }

        #endregion
    }
}
