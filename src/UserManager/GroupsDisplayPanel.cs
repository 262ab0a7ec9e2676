namespace ValreNex.Controls.WinForms.UserManager
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.IO;
    using System.Text;
    using System.Windows.Forms;
    using DevExpress.Utils;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraGrid;
    using DevExpress.XtraGrid.Columns;
    using DevExpress.XtraGrid.Views.Grid;
    using ValreNex.Classification.UILogic;
    using ValreNex.Controls.WinForms.ConfigurationPanels;

    /// <summary>
    /// UI panel for displaying and editing Group data
    /// </summary>
    public class GroupsDisplayPanel : DisplayPanelBase
    {

        #region constructors

        public GroupsDisplayPanel()
            : base()
        {

            //This call is required by the Windows Form Designer.
            InitializeComponent();

            // The editor is assigned before the handler is attached, and that handler casts every
            // event to GroupsPanel.GroupDataChangedEventArgs. Any other args type raised by this
            // editor throws InvalidCastException.
            Editor = m_GroupEditor;
            Editor.EditorDataChangedEvent += new
            EditorBase.EditorDataChanged(this.Editor_EditorDataChangedEvent);

            // no group by functionality
            m_GridView.DisableGrouping();

            // resize the grid view and editor control
            m_GridControl.Width = 995;
            m_GridControl.Height = 189;
        }

        // the user account list is required for the group editor control
        public DataTable UserList
        {
            set
            {
                m_GroupEditor.UserList = value;
            }
        }

        // the list of access levels is required for the group editor control
        public Hashtable AccessLevelNamesHashtable
        {
            set
            {
                m_GroupEditor.AccessLevelNamesHashtable = value;
            }
        }
        #endregion

        #region Public Properties


        #endregion

        #region Abstract Property Definitions


        protected override string ComponentId
        {
            get
            {
                return UserManagerConstants.c_GroupsDisplayPanel;
            }
        }

        protected override string RowModifiedColumnName
        {
            get
            {
                return UserManagerConstants.c_ModifiedColumnName;
            }
        }
        #endregion

        #region Event handlers


        protected override void HandleGridSelectionChanged()
        {
            base.HandleGridSelectionChanged();


            // get the selected group id
            DataRow[] selectedRows = m_GridView.GetSelectedDataRows();
            // Only the first selected row is used. This assumes the grid always has a selection,
            // because an empty array throws here.
            DataRow selectedRow = selectedRows[0];
            string selectedGroupId = (string)selectedRow[UserManagerConstants.c_GroupsGroupIdColumnName];

            // DataTable of users for selected group
            UserManagerDisplayManager displayMgr = UserManagerDisplayManager.GetInstance();
            DataTable membersOfGroup = displayMgr.GetUsersForGroup(selectedGroupId);

            // table of users for editor control
            m_GroupEditor.MemberList = membersOfGroup;

            // enable or disable the Edit button depending on whether this is the global group.
            // The Global group may not be edited.
            ToggleEditorEnabled();
        }

        protected override void ToggleEditorEnabled()
        {
            // The base call runs first so the Global group check can override whatever state it
            // sets. Reversing the order would re-enable the Global group.
            base.ToggleEditorEnabled();

            // disable editing of the "Global" group
            if (GlobalGroupIsSelected())
            {
                this.Editor.Enabled = false;
            }
        }


        /// <summary>
        /// Only the first selected row decides. Rows in the Added state are never revertable
        /// because they have no earlier version to return to. The selection is also cached in
        /// m_SelectedRows as a side effect.
        /// </summary>
        protected override bool RevertButtonIsEnabled()
        {
            bool result = false;

            if (m_GridView.RowCount < 1)
            {
                result = false;
            }
            else
            {
                // get the selected rows
                this.m_SelectedRows = m_GridView.GetSelectedDataRows();

                if (m_SelectedRows != null)
                {
                    if (m_SelectedRows.Length > 0)
                    {

                        // get the first row in the selection
                        DataRow firstSelectedRow = m_SelectedRows[0];

                        // newly added rows may not be reverted
                        if (firstSelectedRow.RowState != DataRowState.Added)
                        {

                            // get the selected row's modified status
                            string rowModifiedStatus = (string)firstSelectedRow[UserManagerConstants.c_ModifiedColumnName];


                            // the group has been modified, so it should be revertable
                            if (rowModifiedStatus == Editor.RowModifiedIndicator || rowModifiedStatus == Editor.RowHasErrorIndicator)
                            {
                                result = true;
                            }
                        }
                    }
                }
            }

            return result;
        }


        protected override bool DeleteButtonIsEnabled()
        {
            // the Global group may not be deleted
            return base.DeleteButtonIsEnabled() && !GlobalGroupIsSelected();

        }

        protected override void InitNewRow(DataRow row)
        {
            base.InitNewRow(row);

            row[UserManagerConstants.c_ModifiedColumnName] = Editor.RowIsNewIndicator;

            // Each new group gets a fresh GUID string as its id, so added rows never need a lookup
            // to stay unique.
            string groupId = System.Guid.NewGuid().ToString();
            row[UserManagerConstants.c_GroupsGroupIdColumnName] = groupId;
            // Name and description start as empty strings rather than DBNull, so the (string)
            // casts elsewhere do not throw on a new row.
            row[UserManagerConstants.c_GroupsGroupNameColumnName] = string.Empty;
            row[UserManagerConstants.c_GroupsDescriptionColumnName] = string.Empty;
        }

        protected override bool DisplayDataHasErrors()
        {
            bool result = false;

            foreach (DataRow row in DisplayData.Rows)
            {
                // Deleted rows are skipped because reading a field of a deleted DataRow throws
                // DeletedRowInaccessibleException.
                if (row.RowState == DataRowState.Deleted)
                {
                    continue;
                }

                // This assumes the modified column never holds DBNull, or the cast throws.
                if ((string)row[UserManagerConstants.c_ModifiedColumnName] == Editor.RowHasErrorIndicator)
                {
                    result = true;
                    break;
                }
            }

            return result;
        }


        /// <summary>
        /// This method reverts the currently selected group to its previous state.
        /// </summary>
        protected override void HandleRevertButtonClick(object sender, EventArgs e)
        {
            // get rid of member list changes first
            m_GroupEditor.MemberList.RejectChanges();

            // get the selected group id
            DataRow[] selectedRows = m_GridView.GetSelectedDataRows();
            // Membership changes are undone before the base call reverts the group name and
            // description, so both are rolled back together.
            string selectedGroupId = (string)selectedRows[0][UserManagerConstants.c_GroupsGroupIdColumnName];

            // get rid of group membership changes
            UserManagerDisplayManager displayMgr = UserManagerDisplayManager.GetInstance();
            displayMgr.RevertGroupMembershipChanges(selectedGroupId);

            //continue as usual and revert group name and description
            base.HandleRevertButtonClick(sender, e);
        }


        protected override void HandleHelpLinkClick()
        {
            Interop.LANVARIAProductInfo.ProductDirectoriesClass pathClass = new Interop.LANVARIAProductInfo.ProductDirectoriesClass();
            string helpFilePath = pathClass.HelpFileLocation;
            string helpTopic = pathClass.HelpTopicUserManager;

            // A missing help file is ignored silently rather than reported.
            if (!File.Exists(helpFilePath))
                return;

            Help.ShowHelp(this.FindForm(), helpFilePath, HelpNavigator.TopicId, helpTopic);
        }


        /// <summary>
        /// Builds one line listing the members. A member shows as a full name only when both first
        /// and last names are non-null and non-empty; otherwise the username is shown. An empty
        /// group gives the GroupHasNoMembers text.
        /// </summary>
        private string GetGroupMembersDisplayString(DataRow groupRow)
        {
            StringBuilder sb = new StringBuilder();

            string groupId = (string)groupRow[UserManagerConstants.c_GroupsGroupIdColumnName];
            UserManagerDisplayManager displayMgr = UserManagerDisplayManager.GetInstance();
            DataTable groupMemberTable = displayMgr.GetUsersForGroup(groupId);
            int memberCount = groupMemberTable.Rows.Count;

            if (memberCount > 0)
            {
                string membersDisplay = null;

                for (int j = 0; j < memberCount; j++)
                {
                    DataRow memberRow = groupMemberTable.Rows[j];

                    // get user's first and last names for display
                    if (memberRow[UserManagerConstants.c_UsersFirstNameColumnName] != DBNull.Value && memberRow[UserManagerConstants.c_UsersLastNameColumnName] != DBNull.Value && (string)memberRow[UserManagerConstants.c_UsersFirstNameColumnName] != string.Empty && (string)memberRow[UserManagerConstants.c_UsersLastNameColumnName] != string.Empty)
                    {

                        string firstName = (string)memberRow[UserManagerConstants.c_UsersFirstNameColumnName];
                        string lastName = (string)memberRow[UserManagerConstants.c_UsersLastNameColumnName];
                        membersDisplay = string.Format(UserManagerResources.UserFullName, firstName, lastName);
                    }
                    // or get user's username for display
                    else
                    {
                        membersDisplay = (string)memberRow[UserManagerConstants.c_UsersUsernameColumnName];
                    }

                    sb.Append(membersDisplay);

                    // The delimiter goes between entries only. With 3 members it is appended after
                    // j = 0 and j = 1, giving A,B,C with no trailing delimiter.
                    if (j <= memberCount - 2)
                    {
                        sb.Append(UserManagerResources.UsernameDelimiter);
                    }
                }
            }
            else
            {
                // show a message if the group has no members
                sb.Append(UserManagerResources.GroupHasNoMembers);
            }

            return sb.ToString();
        }


        private bool GlobalGroupIsSelected()
        {
            bool result = false;

            // get the currently selected group
            DataRow[] selectedRows = m_GridView.GetSelectedDataRows();
            DataRow selectedRow = selectedRows[0];
            string selectedGroupId = (string)selectedRow[UserManagerConstants.c_GroupsGroupIdColumnName];

            // Uses ordinal string equality, so the id must match c_GlobalGroupId exactly,
            // including case.
            if (selectedGroupId == UserManagerConstants.c_GlobalGroupId)
            {
                result = true;
            }

            return result;
        }

        private void Editor_EditorDataChangedEvent(EditorDataChangedEventArgs args)
        {
            GroupsPanel.GroupDataChangedEventArgs groupArgs = (GroupsPanel.GroupDataChangedEventArgs)args;
            GroupsPanel.GroupDataChangedEventArgs.GroupChangeType groupChangeType = groupArgs.ChangeType;

            // cells with error indicators are not redrawn unless forced
            if (groupChangeType == GroupsPanel.GroupDataChangedEventArgs.GroupChangeType.Changed || groupChangeType == GroupsPanel.GroupDataChangedEventArgs.GroupChangeType.UserDeleted)
            {
                this.m_GridView.ForceRedraw();
            }
        }


        #endregion

        #region Properties and Events

        private GroupEditor m_GroupEditor;
        private DevExpress.XtraGrid.Columns.GridColumn m_ModifiedGridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn m_GroupNameGridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn m_DescriptionGridColumn;
        #endregion

        #region Component Designer generated code
        //Required by the Component Designer
        private System.ComponentModel.IContainer components = null;


        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GroupsDisplayPanel));
            this.m_GroupEditor = new ValreNex.Controls.WinForms.UserManager.GroupEditor();
            this.m_ModifiedGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.m_GroupNameGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.m_DescriptionGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.m_ButtonPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_GridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_GridControl)).BeginInit();
            this.SuspendLayout();
            // 
            // m_ButtonPanel
            // 
            resources.ApplyResources(this.m_ButtonPanel, "m_ButtonPanel");
            // 
            // m_GridView
            // 
            this.m_GridView.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.m_GridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] { this.m_ModifiedGridColumn, this.m_GroupNameGridColumn, this.m_DescriptionGridColumn });
            this.m_GridView.OptionsBehavior.Editable = false;
            this.m_GridView.OptionsCustomization.AllowGroup = false;
            this.m_GridView.OptionsNavigation.AutoFocusNewRow = true;
            this.m_GridView.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.m_GridView.OptionsView.EnableAppearanceEvenRow = true;
            this.m_GridView.OptionsView.EnableAppearanceOddRow = true;
            this.m_GridView.OptionsView.ShowGroupPanel = false;
            this.m_GridView.OptionsView.ShowIndicator = false;
            // 
            // m_RevertButton
            // 
            resources.ApplyResources(this.m_RevertButton, "m_RevertButton");
            this.m_RevertButton.LookAndFeel.SkinName = "IONSkin";
            // 
            // m_NewButton
            // 
            resources.ApplyResources(this.m_NewButton, "m_NewButton");
            this.m_NewButton.LookAndFeel.SkinName = "IONSkin";
            // 
            // m_DeleteButton
            // 
            resources.ApplyResources(this.m_DeleteButton, "m_DeleteButton");
            this.m_DeleteButton.LookAndFeel.SkinName = "IONSkin";
            // 
            // m_GridControl
            // 
            // 
            // m_GridControl.EmbeddedNavigator
            // 
            this.m_GridControl.EmbeddedNavigator.Name = "";
            resources.ApplyResources(this.m_GridControl, "m_GridControl");
            this.m_GridControl.LookAndFeel.SkinName = "IONSkin";
            this.m_GridControl.LookAndFeel.UseDefaultLookAndFeel = false;
            // 
            // m_GroupEditor
            // 
            this.m_GroupEditor.AccessLevelNamesHashtable = null;
            resources.ApplyResources(this.m_GroupEditor, "m_GroupEditor");
            this.m_GroupEditor.BackColor = System.Drawing.Color.White;
            this.m_GroupEditor.MemberList = null;
            this.m_GroupEditor.MultirowEditingSupported = false;
            this.m_GroupEditor.Name = "m_GroupEditor";
            this.m_GroupEditor.ShowGroupBox = true;
            this.m_GroupEditor.UserList = null;
            // 
            // m_ModifiedGridColumn
            // 
            this.m_ModifiedGridColumn.AppearanceCell.Font = new System.Drawing.Font("Tahoma", 11.0F, System.Drawing.FontStyle.Bold);
            this.m_ModifiedGridColumn.AppearanceCell.ForeColor = System.Drawing.Color.Red;
            this.m_ModifiedGridColumn.AppearanceCell.Options.UseFont = true;
            this.m_ModifiedGridColumn.AppearanceCell.Options.UseForeColor = true;
            this.m_ModifiedGridColumn.AppearanceCell.Options.UseTextOptions = true;
            this.m_ModifiedGridColumn.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.m_ModifiedGridColumn.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            resources.ApplyResources(this.m_ModifiedGridColumn, "m_ModifiedGridColumn");
            this.m_ModifiedGridColumn.FieldName = "Modified";
            this.m_ModifiedGridColumn.FilterMode = DevExpress.XtraGrid.ColumnFilterMode.DisplayText;
            this.m_ModifiedGridColumn.Name = "m_ModifiedGridColumn";
            this.m_ModifiedGridColumn.SortMode = DevExpress.XtraGrid.ColumnSortMode.DisplayText;
            // 
            // m_GroupNameGridColumn
            // 
            resources.ApplyResources(this.m_GroupNameGridColumn, "m_GroupNameGridColumn");
            this.m_GroupNameGridColumn.FieldName = "GroupName";
            this.m_GroupNameGridColumn.Name = "m_GroupNameGridColumn";
            // 
            // m_DescriptionGridColumn
            // 
            resources.ApplyResources(this.m_DescriptionGridColumn, "m_DescriptionGridColumn");
            this.m_DescriptionGridColumn.FieldName = "Description";
            this.m_DescriptionGridColumn.Name = "m_DescriptionGridColumn";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_GroupEditor);
            this.Name = "GroupsDisplayPanel";
            this.Controls.SetChildIndex(this.m_ButtonPanel, 0);
            this.Controls.SetChildIndex(this.m_GridControl, 0);
            this.Controls.SetChildIndex(this.m_GroupEditor, 0);
            this.m_ButtonPanel.ResumeLayout(false);
            this.m_ButtonPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_GridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_GridControl)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
