/*
 * Edits one group row from the Groups tab, validating its name and turning ticks in a checked user
 * list into membership changes. UserList supplies every user and MemberList the group's current
 * members; setting either rebuilds the list, ticking each user that has a member row. A tick or
 * untick updates both the shared UserManagerDisplayManager membership table and MemberList, then
 * raises a GroupDataChangedEventArgs naming the kind of change. AccessLevelNamesHashtable must be
 * set before the list is filled, since each item looks up its access-level name there.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using ValreNex.Classification.UILogic;
using ValreNex.Controls.WinForms.ConfigurationPanels;
using ValreNex.Controls.WinForms.UserManager.GroupsPanel;

namespace ValreNex.Controls.WinForms.UserManager
{
    /// <summary>
    /// Edits the group selected on the Groups tab: its name, description and, through a checked
    /// list of all users, its members.
    /// </summary>
    public class GroupEditor : EditorBase
    {
        #region Constructors

        public GroupEditor()
        {
            InitializeComponent();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// All user accounts, each of which can be ticked as a member.
        /// </summary>
        public DataTable UserList
        {
            get
            {
                return m_UserList;
            }
            set
            {
                m_UserList = value;
                // Rebuilding here keeps the list in step with the new user set; MemberList decides
                // which items start ticked.
                ShowUserList();
            }
        }

        /// <summary>
        /// The access-level names by access-level id, shown beside each user.
        /// </summary>
        public Hashtable AccessLevelNamesHashtable
        {
            get
            {
                return m_AccessLevelNamesHashtable;
            }
            set
            {
                m_AccessLevelNamesHashtable = value;
            }
        }

        /// <summary>
        /// The shown group's members, as rows of the users table; ticks add and remove rows.
        /// </summary>
        public DataTable MemberList
        {
            get
            {
                return m_MemberList;
            }
            set
            {
                m_MemberList = value;
                // Re-ticks the list from the new member rows; the ItemChecked handler ignores the
                // ticks this causes because m_ShowingData is set during the rebuild.
                ShowUserList();
            }
        }

        #endregion

        #region Base class method overrides

        protected override void ShowData()
        {
            Title = UserManagerResources.EditUserGroup;
        }

        protected override bool ValidateData()
        {
            // Checks run in order and the first failure wins: empty name, a forbidden character,
            // then a name already used by another group row; ShowFieldError's result is the
            // validity.
            string groupName = (string)CurrentRow[UserManagerConstants.c_GroupsGroupNameColumnName];
            string groupNameError = null;

            if (groupName.Length == 0)
            {
                groupNameError = UserManagerResources.PleaseEnterAGroupName;
            }
            else if (groupName.IndexOfAny(UserEditor.c_InvalidNameCharacters.Replace(" ", string.Empty).ToCharArray()) >= 0)
            {
                // Spaces are stripped from the forbidden set, so group names may hold spaces: "Lab
                // A" passes, "Lab/A" fails; the message still lists the characters with their
                // separating spaces.
                groupNameError = string.Format(UserManagerResources.GroupnamesMayNotContainCharacters, UserEditor.c_InvalidNameCharacters);
            }
            else if (ValueExistsInOtherRow(UserManagerConstants.c_GroupsGroupNameColumnName))
            {
                groupNameError = UserManagerResources.GroupNameExists;
            }

            return ShowFieldError(m_GroupNameTextBox, groupNameError);
        }

        protected override EditorDataChangedEventArgs CreateTextChangedEventArgs()
        {
            // Supplies the Changed kind; membership ticks raise UserAdded or UserDeleted instead.
            return new GroupDataChangedEventArgs(GroupDataChangedEventArgs.GroupChangeType.Changed);
        }

        /// <summary>
        /// Lists the users afresh each time the editor is shown, so that users added on the Users
        /// tab can be ticked too.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);

            if (Visible)
            {
                ShowUserList();
            }
        }

        #endregion

        #region Private Methods

        private void ShowUserList()
        {
            // Raising m_ShowingData around the rebuild makes m_UserListView_ItemChecked ignore the
            // ticks set by Items.Add, so redisplay never edits membership.
            m_ShowingData = true;
            m_UserListView.Items.Clear();

            // A null UserList leaves the list empty; Select() returns only undeleted rows, so
            // users deleted on the Users tab drop out.
            foreach (DataRow user in (m_UserList == null) ? new DataRow[0] : m_UserList.Select())
            {
                string userId = (string)user[UserManagerConstants.c_UsersUserIdColumnName];
                string firstName = (string)user[UserManagerConstants.c_UsersFirstNameColumnName];
                string lastName = (string)user[UserManagerConstants.c_UsersLastNameColumnName];

                ListViewItem item = new ListViewItem();
                // Full name only when both parts are filled: first name "Ana" with an empty last
                // name shows the username instead.
                item.Text = (firstName.Length > 0 && lastName.Length > 0) ?
                    string.Format(UserManagerResources.UserFullName, firstName, lastName) :
                    (string)user[UserManagerConstants.c_UsersUsernameColumnName];
                // The hashtable is looked up with the raw AccessLevelId cell value, so its keys
                // must be of the same type as that column.
                item.SubItems.Add((string)m_AccessLevelNamesHashtable[user[UserManagerConstants.c_UsersAccessLevelIdColumnName]]);
                // The tag carries the user id back to the tick handler.
                item.Tag = userId;
                // Ticked when MemberList holds an undeleted row for this user.
                item.Checked = (FindMember(userId) != null);
                m_UserListView.Items.Add(item);
            }

            m_ShowingData = false;
        }

        private DataRow FindMember(string userId)
        {
            // Linear search; Select() skips deleted rows, so a user unticked earlier is no longer
            // found and counts as a non-member; a null MemberList finds nothing.
            foreach (DataRow member in (m_MemberList == null) ? new DataRow[0] : m_MemberList.Select())
            {
                if ((string)member[UserManagerConstants.c_UsersUserIdColumnName] == userId)
                {
                    return member;
                }
            }

            return null;
        }

        #endregion

        #region Event Delegate Methods

        private void m_GroupNameTextBox_TextChanged(object sender, EventArgs e)
        {
            // The header follows the name as it is typed, before it is validated or saved.
            m_MembersLabel.Text = string.Format(UserManagerResources.MembersOf, m_GroupNameTextBox.Text);
        }

        private void m_UserListView_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            // Ignores ticks during a rebuild, and while no group row or member table is shown.
            if (m_ShowingData || CurrentRow == null || m_MemberList == null)
            {
                return;
            }

            string userId = (string)e.Item.Tag;
            DataRow member = FindMember(userId);

            // A list view reports the ticks again when it is first shown; only a change counts.
            if (e.Item.Checked == (member != null))
            {
                return;
            }

            // The change is recorded twice: in the display manager's membership table, which
            // SaveChanges writes, and in MemberList so this list and FindMember see it at once.
            string groupId = (string)CurrentRow[UserManagerConstants.c_GroupsGroupIdColumnName];
            UserManagerDisplayManager displayManager = UserManagerDisplayManager.GetInstance();
            GroupDataChangedEventArgs.GroupChangeType changeType;

            if (e.Item.Checked)
            {
                displayManager.AddUserToGroup(groupId, userId);
                // Copies the user's whole row; Rows.Find needs UserList to have its primary key on
                // the user id.
                m_MemberList.Rows.Add(m_UserList.Rows.Find(userId).ItemArray);
                changeType = GroupDataChangedEventArgs.GroupChangeType.UserAdded;
            }
            else
            {
                displayManager.RemoveUserFromGroup(groupId, userId);
                // Delete marks the row so FindMember's Select() no longer returns it.
                member.Delete();
                changeType = GroupDataChangedEventArgs.GroupChangeType.UserDeleted;
            }

            // Listeners learn the kind of change through the event args.
            OnEditorDataChanged(new GroupDataChangedEventArgs(changeType));
        }

        #endregion

        #region Data

        private DataTable m_UserList;
        private DataTable m_MemberList;
        private Hashtable m_AccessLevelNamesHashtable;

        private TextBox m_GroupNameTextBox;
        private Label m_MembersLabel;
        private ListView m_UserListView;

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Builds the fields through EditorBase helpers, passing each text field the display column
        /// name it edits.
        /// </summary>
        private void InitializeComponent()
        {
            m_GroupNameTextBox = AddTextField("m_GroupNameTextBox", "Group name:", UserManagerConstants.c_GroupsGroupNameColumnName, 10, 10);
            m_GroupNameTextBox.TextChanged += new EventHandler(m_GroupNameTextBox_TextChanged);
            AddTextField("m_DescriptionTextBox", "Description:", UserManagerConstants.c_GroupsDescriptionColumnName, 10, 40);

            m_MembersLabel = AddLabel(string.Format(UserManagerResources.MembersOf, string.Empty), 380, 13);
            m_MembersLabel.Name = "m_MembersLabel";
            m_MembersLabel.Size = new Size(590, 20);

            m_UserListView = new ListView();
            m_UserListView.CheckBoxes = true;
            m_UserListView.Columns.Add("User", 300);
            m_UserListView.Columns.Add("Access level", 200);
            m_UserListView.FullRowSelect = true;
            m_UserListView.Location = new Point(380, 35);
            m_UserListView.Name = "m_UserListView";
            m_UserListView.Size = new Size(590, 250);
            m_UserListView.View = View.Details;
            m_UserListView.ItemChecked += new ItemCheckedEventHandler(m_UserListView_ItemChecked);
            AddField(m_UserListView);
        }

        #endregion
    }
}
