/*
 * Edits one user row from the Users tab: ShowData fills the access-level choice and title from the
 * row, ValidateData checks the name, passwords and e-mail fields, and a combo-box change writes
 * both the access-level id and name back into the row. AccessLevelNamesTable fills the combo box
 * in row order, so a combo index is also a row index into that table. GroupMembership shows the
 * user's groups as a read-only list. CurrentUserID locks the access level of the operator's own
 * account.
 */
using System;
using System.Data;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using ValreNex.Classification.UILogic;
using ValreNex.Controls.WinForms.ConfigurationPanels;

namespace ValreNex.Controls.WinForms.UserManager
{
    /// <summary>
    /// Edits the user account selected on the Users tab and lists the groups it belongs to.
    /// </summary>
    public class UserEditor : EditorBase
    {
        #region Constants

        /// <summary>
        /// The characters no user or group name may hold, space-separated; user names may not hold
        /// spaces either.
        /// </summary>
        internal const string c_InvalidNameCharacters = "\\ / : * ? \" < > |";

        private const string c_EmailAddressPattern = @"^[^@\s]+@[^@\s]+\.[^@\s]+$";

        #endregion

        #region Constructors

        public UserEditor()
        {
            InitializeComponent();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The operator's own account, whose access level can't be changed.
        /// </summary>
        public string CurrentUserID
        {
            get
            {
                return m_CurrentUserID;
            }
            set
            {
                // ShowData compares this with the shown row's UserId, so set it before rows are
                // shown.
                m_CurrentUserID = value;
            }
        }

        /// <summary>
        /// The access levels to choose from, in the order they are offered.
        /// </summary>
        public DataTable AccessLevelNamesTable
        {
            get
            {
                return m_AccessLevelNamesTable;
            }
            set
            {
                m_AccessLevelNamesTable = value;

                // Items are added in table row order, which ShowData and
                // m_AccessLevelComboBox_SelectedIndexChanged rely on to map an index to a row;
                // null leaves the list empty.
                m_AccessLevelComboBox.Items.Clear();
                if (value != null)
                {
                    foreach (DataRow accessLevel in value.Rows)
                    {
                        m_AccessLevelComboBox.Items.Add(accessLevel[UserManagerConstants.c_AccessLevelRoleNameColumnName]);
                    }
                }
            }
        }

        /// <summary>
        /// The groups the shown user belongs to, listed read-only.
        /// </summary>
        public DataTable GroupMembership
        {
            get
            {
                return m_GroupMembership;
            }
            set
            {
                m_GroupMembership = value;

                // Lists group names only; an empty table shows a placeholder item instead, so the
                // box is never blank.
                m_GroupMembershipListBox.Items.Clear();
                foreach (DataRow group in value.Rows)
                {
                    m_GroupMembershipListBox.Items.Add(group[UserManagerConstants.c_GroupsGroupNameColumnName]);
                }

                if (value.Rows.Count == 0)
                {
                    m_GroupMembershipListBox.Items.Add(UserManagerResources.UserNotAMemberOfAnyGroup);
                }
            }
        }

        #endregion

        #region Base class method overrides

        protected override void ShowData()
        {
            DataRow row = CurrentRow;
            // The combo box is cleared and disabled first, so a null row leaves it empty and
            // unusable with no title.
            m_AccessLevelComboBox.SelectedIndex = -1;
            m_AccessLevelComboBox.Enabled = false;
            Title = string.Empty;

            if (row == null)
            {
                return;
            }

            // Selects the index whose RoleId equals the row's AccessLevelId; Equals compares the
            // boxed values, so both columns must hold the same type. With no match the selection
            // stays at -1, and a later match overrides an earlier one.
            for (int i = 0; m_AccessLevelNamesTable != null && i < m_AccessLevelNamesTable.Rows.Count; i++)
            {
                if (m_AccessLevelNamesTable.Rows[i][UserManagerConstants.c_AccessLevelRoleIdColumnName].Equals(row[UserManagerConstants.c_UsersAccessLevelIdColumnName]))
                {
                    m_AccessLevelComboBox.SelectedIndex = i;
                }
            }

            // Operators can't change their own access level: the combo box stays disabled when the
            // row's UserId equals CurrentUserID.
            m_AccessLevelComboBox.Enabled = ((string)row[UserManagerConstants.c_UsersUserIdColumnName] != CurrentUserID);

            // A row still in the Added state has not been accepted yet and is titled as new;
            // otherwise the username, or a placeholder when it is empty, goes into the title.
            if (row.RowState == DataRowState.Added)
            {
                Title = UserManagerResources.NewUser;
            }
            else
            {
                string username = (string)row[UserManagerConstants.c_UsersUsernameColumnName];
                Title = string.Format(UserManagerResources.EditUserAccountFor, (username.Length == 0) ? UserManagerResources.NoNameAvailable : username);
            }
        }

        protected override bool ValidateData()
        {
            // Each field is judged on its own, keeping the first failing rule for that field.
            string username = (string)CurrentRow[UserManagerConstants.c_UsersUsernameColumnName];
            string password = (string)CurrentRow[UserManagerConstants.c_UsersPasswordColumnName];
            string reenteredPassword = (string)CurrentRow[UserManagerConstants.c_UsersReenterPasswordColumnName];

            string usernameError = null;
            if (username.Length == 0)
            {
                usernameError = UserManagerResources.PleaseEnterAUsername;
            }
            else if (username.IndexOfAny(c_InvalidNameCharacters.ToCharArray()) >= 0)
            {
                // User names are checked against the full set including its spaces, so "j smith"
                // fails; the message therefore lists a space as well.
                usernameError = string.Format(UserManagerResources.UsernamesMayNotContainCharacters, UserManagerResources.Space + " " + c_InvalidNameCharacters);
            }
            else if (ValueExistsInOtherRow(UserManagerConstants.c_UsersUsernameColumnName))
            {
                usernameError = UserManagerResources.UsernameExists;
            }

            string passwordError = null;
            if (password.Length == 0)
            {
                passwordError = UserManagerResources.PleaseEnterAPassword;
            }
            else if (password.Contains(" "))
            {
                passwordError = UserManagerResources.PasswordsMayNotContainSpaces;
            }

            string reenteredPasswordError = null;
            // Compares against the password as entered; InitDisplayTables seeds this column from
            // the stored password, so untouched rows pass.
            if (reenteredPassword.Length == 0)
            {
                reenteredPasswordError = UserManagerResources.PleaseReenterThePassword;
            }
            else if (reenteredPassword != password)
            {
                reenteredPasswordError = UserManagerResources.PasswordMismatch;
            }

            // &= evaluates every ShowFieldError call, unlike &&, so each field's ShowFieldError
            // still runs after an earlier field fails.
            bool valid = ShowFieldError(m_UsernameTextBox, usernameError);
            valid &= ShowFieldError(m_PasswordTextBox, passwordError);
            valid &= ShowFieldError(m_ReenterPasswordTextBox, reenteredPasswordError);
            valid &= ShowFieldError(m_BusinessEmailTextBox, GetEmailAddressError((string)CurrentRow[UserManagerConstants.c_UsersBusinessEmailColumnName]));
            valid &= ShowFieldError(m_MobileEmailTextBox, GetEmailAddressError((string)CurrentRow[UserManagerConstants.c_UsersMobileEmailColumnName]));

            return valid;
        }

        #endregion

        #region Private Methods

        private string GetEmailAddressError(string emailAddress)
        {
            // E-mail fields are optional: an empty address gives no error, and a non-empty one
            // must match c_EmailAddressPattern.
            if (emailAddress.Length > 0 && !Regex.IsMatch(emailAddress, c_EmailAddressPattern))
            {
                return UserManagerResources.EmailAddressInvalid;
            }

            return null;
        }

        #endregion

        #region Event Delegate Methods

        private void m_AccessLevelComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Returns while m_ShowingData is set, with no row, or with no selection, such as after
            // ShowData resets the index to -1.
            if (m_ShowingData || CurrentRow == null || m_AccessLevelComboBox.SelectedIndex < 0)
            {
                return;
            }

            // The index maps straight to a table row because the items were added in row order.
            DataRow accessLevel = m_AccessLevelNamesTable.Rows[m_AccessLevelComboBox.SelectedIndex];
            CurrentRow[UserManagerConstants.c_UsersAccessLevelIdColumnName] = accessLevel[UserManagerConstants.c_AccessLevelRoleIdColumnName];
            // Writing the name too keeps the display-only AccessLevel column in step with the id.
            CurrentRow[UserManagerConstants.c_UsersAccessLevelColumnName] = accessLevel[UserManagerConstants.c_AccessLevelRoleNameColumnName];

            OnEditorDataChanged(new EditorDataChangedEventArgs());
        }

        #endregion

        #region Data

        private string m_CurrentUserID;
        private DataTable m_AccessLevelNamesTable;
        private DataTable m_GroupMembership;

        private TextBox m_UsernameTextBox;
        private TextBox m_PasswordTextBox;
        private TextBox m_ReenterPasswordTextBox;
        private TextBox m_BusinessEmailTextBox;
        private TextBox m_MobileEmailTextBox;
        private ComboBox m_AccessLevelComboBox;
        private ListBox m_GroupMembershipListBox;

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Passwords are masked with '*'; the re-enter field edits a separate column that
        /// ValidateData compares with the password.
        /// </summary>
        private void InitializeComponent()
        {
            m_UsernameTextBox = AddTextField("m_UsernameTextBox", "Username:", UserManagerConstants.c_UsersUsernameColumnName, 10, 10);
            m_PasswordTextBox = AddTextField("m_PasswordTextBox", "Password:", UserManagerConstants.c_UsersPasswordColumnName, 10, 40);
            m_PasswordTextBox.PasswordChar = '*';
            m_ReenterPasswordTextBox = AddTextField("m_ReenterPasswordTextBox", "Re-enter password:", UserManagerConstants.c_UsersReenterPasswordColumnName, 10, 70);
            m_ReenterPasswordTextBox.PasswordChar = '*';
            AddTextField("m_FirstNameTextBox", "First name:", UserManagerConstants.c_UsersFirstNameColumnName, 380, 10);
            AddTextField("m_LastNameTextBox", "Last name:", UserManagerConstants.c_UsersLastNameColumnName, 380, 40);
            AddTextField("m_OrganizationTextBox", "Organization:", UserManagerConstants.c_UsersOrganizationColumnName, 380, 70);
            m_BusinessEmailTextBox = AddTextField("m_BusinessEmailTextBox", "Business e-mail:", UserManagerConstants.c_UsersBusinessEmailColumnName, 380, 100);
            m_MobileEmailTextBox = AddTextField("m_MobileEmailTextBox", "Mobile e-mail:", UserManagerConstants.c_UsersMobileEmailColumnName, 380, 130);

            AddLabel("Access level:", 10, 103);
            m_AccessLevelComboBox = new ComboBox();
            m_AccessLevelComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            m_AccessLevelComboBox.Location = new Point(130, 100);
            m_AccessLevelComboBox.Name = "m_AccessLevelComboBox";
            m_AccessLevelComboBox.Size = new Size(220, 21);
            m_AccessLevelComboBox.SelectedIndexChanged += new EventHandler(m_AccessLevelComboBox_SelectedIndexChanged);
            AddField(m_AccessLevelComboBox);

            AddLabel("Member of groups:", 750, 13);
            m_GroupMembershipListBox = new ListBox();
            m_GroupMembershipListBox.Location = new Point(750, 35);
            m_GroupMembershipListBox.Name = "m_GroupMembershipListBox";
            m_GroupMembershipListBox.SelectionMode = SelectionMode.None;
            m_GroupMembershipListBox.Size = new Size(220, 150);
            AddField(m_GroupMembershipListBox);
        }

        #endregion
    }
}
