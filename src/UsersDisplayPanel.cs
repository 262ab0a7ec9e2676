/*
 * Shows users in a read-only grid next to a user editor and hands that editor to the base panel as
 * Editor. The CurrentUserID and AccessLevelNamesTable setters pass their values on to the editor.
 * Selecting a single row loads that user's group memberships into the editor. New rows get a fresh
 * GUID key, the default access level and empty text fields. The Modified column's status string
 * decides when Revert is enabled and whether unsaved data has errors, and Delete is disabled while
 * the current user's row is selected.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using ValreNex.Controls.WinForms.ConfigurationPanels;
using ValreNex.Classification.UILogic;

namespace ValreNex.Controls.WinForms
{
    public class UsersDisplayPanel : DisplayPanelBase
    {
        private System.ComponentModel.IContainer components = null;

        private DataTable m_AccessLevelNamesTable;
        private Hashtable m_AccessLevelNamesHashtable;
        /// <summary>
        /// Compared with each selected row's user ID so that the signed-in user's own row cannot be
        /// deleted.
        /// </summary>
        private string m_CurrentUserID;

        private UserManager.UserEditor m_UserEditor;
        private DevExpress.XtraGrid.Columns.GridColumn m_ModifiedGridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn m_UsernameGridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn m_FirstNameGridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn m_LastNameGridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn m_OrganizationGridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn m_BusinessEmailGridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn m_MobileEmailGridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn m_AccessLevelGridColumn;

        public UsersDisplayPanel()
        {
            InitializeComponent();

            m_GridView.BestFitColumns();

            // This must run before either editor-forwarding property setter is used, because those
            // setters cast this.Editor to UserEditor.
            this.Editor = m_UserEditor;

            m_GridView.DisableGrouping();

            m_GridView.UpdateLookAndFeel();
        }


        #region Properties

        public string CurrentUserID
        {
            get
            {
                return m_CurrentUserID;
            }

            set
            {
                // The value is also forwarded to the editor; the cast throws InvalidCastException
                // if Editor is not a UserEditor.
                m_CurrentUserID = value;
                ((UserManager.UserEditor)this.Editor).CurrentUserID = m_CurrentUserID;
            }
        }

        public DataTable AccessLevelNamesTable
        {
            get
            {
                return m_AccessLevelNamesTable;
            }
            set
            {
                m_AccessLevelNamesTable = value;
                ((UserManager.UserEditor)this.Editor).AccessLevelNamesTable = m_AccessLevelNamesTable;
            }
        }

        public Hashtable AccessLevelNamesHashtable
        {
            get
            {
                return m_AccessLevelNamesHashtable;
            }

            set
            {
                // Unlike the two properties above, this value is only stored and is not passed to
                // the editor.
                m_AccessLevelNamesHashtable = value;
            }
        }

        protected override string ComponentId
        {
            get
            {
                return UserManagerConstants.c_UsersDisplayPanel;
            }
        }

        protected override string RowModifiedColumnName
        {
            get
            {
                return UserManagerConstants.c_ModifiedColumnName;
            }
        }
        #endregion Properties

        #region Base class method overrides

        //
        // Revert button is enabled only if the selected row contains unsaved modifications
        //

        protected override bool RevertButtonIsEnabled()
        {
            // The result stays false for an empty grid, an empty selection or a newly added row.
            // It becomes true only when the first selected existing row is marked modified or in
            // error.
            bool enabled = false;

            if (m_GridView.RowCount < 1)
            {
                enabled = false;
            }
            else
            {
                // Retrieve the selected row
                m_SelectedRows = m_GridView.GetSelectedDataRows();

                if (m_SelectedRows != null && m_SelectedRows.Length > 0)
                {
                    // We are currently not allowing multi-select, so only process the
                    // first selected row, which is what will be returned from GetSelectedDataRows.
                    DataRow selectedRow = m_SelectedRows[0];

                    // Added rows are skipped; InitNewRow marks them with RowIsNewIndicator, so
                    // there is nothing saved to revert to.
                    if (selectedRow.RowState != DataRowState.Added)
                    {
                        // The cast to string throws if the Modified cell holds DBNull, so every
                        // row is expected to carry a status string.
                        string rowModifiedStatus = (string)selectedRow[UserManagerConstants.c_ModifiedColumnName];

                        if (rowModifiedStatus == Editor.RowModifiedIndicator ||
                            rowModifiedStatus == Editor.RowHasErrorIndicator)
                        {
                            enabled = true;
                        }
                    }
                }
            }

            return enabled;
        }

        
        protected override bool DeleteButtonIsEnabled()
        {
            // For example, if the base allows deletion but a selected row's user ID equals
            // CurrentUserID, the result is false. EditingCurrentUser reads m_SelectedRows as last
            // refreshed by a selection change or a Revert check.
            return (base.DeleteButtonIsEnabled() && !EditingCurrentUser());
        }

        protected override void HandleGridSelectionChanged()
        {
            // Call base
            base.HandleGridSelectionChanged();

            // This refresh also updates the selection that EditingCurrentUser checks for
            // DeleteButtonIsEnabled.
            m_SelectedRows = m_GridView.GetSelectedDataRows();

            int numSelected = m_SelectedRows.Length;

            // With zero or several rows selected, the editor's GroupMembership is left unchanged
            // and keeps whatever it was last given.
            if (numSelected == 1)
            {
                DataRow selectedRow = m_SelectedRows[0];

                // We have only one selected row
                string userId = (string)selectedRow[UserManagerConstants.c_UsersUserIdColumnName];

                // Get the assigned groups for the selected user
                UserManagerDisplayManager displayManager = UserManagerDisplayManager.GetInstance();
                DataTable groupMembershipDataTable = displayManager.GetGroupsForUser(userId);

                ((UserManager.UserEditor)this.Editor).GroupMembership = groupMembershipDataTable;
            }
        }

        protected override void InitNewRow(DataRow row)
        {
            base.InitNewRow(row);

            // Set mod status flag to indicate a new user
            row[UserManagerConstants.c_ModifiedColumnName] = Editor.RowIsNewIndicator;

            // Get a guid - this is the key to the db
            string userId = System.Guid.NewGuid().ToString();
            // The key is generated on the client, so the new row is uniquely identified before it
            // is ever saved.
            row[UserManagerConstants.c_UsersUserIdColumnName] = userId;

            // Set default access level
            row[UserManagerConstants.c_UsersAccessLevelIdColumnName] = UserManagerConstants.c_DefaultUserAccessLevel;

            // AccessLevel friendly name is for the grid display, we don't need this in the data
            UserManagerDisplayManager displayManager = UserManagerDisplayManager.GetInstance();
            // Fills the display name shown in the AccessLevel grid column, which is bound by field
            // name.
            row[UserManagerConstants.c_UsersAccessLevelColumnName] = displayManager.GetAccesLevelNameFromId(1);

            // Initialize the remaining values
            row[UserManagerConstants.c_UsersUsernameColumnName] = string.Empty;
            // Each text field starts as an empty string rather than DBNull, so editors and string
            // casts see a value.
            row[UserManagerConstants.c_UsersPasswordColumnName] = string.Empty;
            row[UserManagerConstants.c_UsersReenterPasswordColumnName] = string.Empty;
            row[UserManagerConstants.c_UsersFirstNameColumnName] = string.Empty;
            row[UserManagerConstants.c_UsersLastNameColumnName] = string.Empty;
            row[UserManagerConstants.c_UsersOrganizationColumnName] = string.Empty;
            row[UserManagerConstants.c_UsersBusinessEmailColumnName] = string.Empty;
            row[UserManagerConstants.c_UsersMobileEmailColumnName] = string.Empty;
        }

        protected override bool DisplayDataHasErrors()
        {
            bool hasError = false;

            // Get the unsaved data
            foreach (DataRow row in DisplayData.Rows)
            {
                // Deleted rows must be skipped because reading a field of a Deleted DataRow throws
                // DeletedRowInaccessibleException.
                if (row.RowState == DataRowState.Deleted)
                {
                    continue;
                }

                string status = (string)row[UserManagerConstants.c_ModifiedColumnName];

                if (status == Editor.RowHasErrorIndicator)
                {
                    hasError = true;
                    // One row marked with the error indicator is enough, so the scan stops at the
                    // first match.
                    break;
                }
            }

            return hasError;
        }

        protected override void HandleHelpLinkClick()
        {
            // First make sure the help file exists
            Interop.LANVARIAProductInfo.ProductDirectoriesClass productInfo = new Interop.LANVARIAProductInfo.ProductDirectoriesClass();
            // The help file path and topic ID both come from the product-info COM class created
            // just above.
            string filePath = productInfo.HelpFileLocation;

            string topicId = productInfo.HelpTopicUserManager;

            // If the help file is missing, the click does nothing and shows no message.
            if (System.IO.File.Exists(filePath))
            {
                Help.ShowHelp(this.FindForm(), filePath, HelpNavigator.TopicId, topicId);
            }
        }


        #endregion Base class method overrides

        #region Non-Overrides

        private bool EditingCurrentUser()
        {
            bool editing = false;

            // Scans the whole current selection and returns true on the first row whose user ID
            // equals CurrentUserID; an empty selection yields false.
            foreach (DataRow row in m_SelectedRows)
            {
                if ((string)row[UserManagerConstants.c_UsersUserIdColumnName] == CurrentUserID)
                {
                    editing = true;
                    break;
                }
            }

            return editing;
        }

        #endregion Non-Overrides

        #region non-derived methods

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // The designer container is disposed only on an explicit Dispose call, and only if the
            // designer created one.
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UsersDisplayPanel));
            this.m_UserEditor = new ValreNex.Controls.WinForms.UserManager.UserEditor();
            this.m_ModifiedGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.m_UsernameGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.m_FirstNameGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.m_LastNameGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.m_OrganizationGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.m_BusinessEmailGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.m_MobileEmailGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.m_AccessLevelGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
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
            this.m_GridView.BestFitMaxRowCount = 0;
            this.m_GridView.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.m_GridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.m_ModifiedGridColumn,
            this.m_UsernameGridColumn,
            this.m_FirstNameGridColumn,
            this.m_LastNameGridColumn,
            this.m_OrganizationGridColumn,
            this.m_BusinessEmailGridColumn,
            this.m_MobileEmailGridColumn,
            this.m_AccessLevelGridColumn});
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
            this.m_GridControl.EmbeddedNavigator.Name = "";
            resources.ApplyResources(this.m_GridControl, "m_GridControl");
            this.m_GridControl.LookAndFeel.SkinName = "IONSkin";
            this.m_GridControl.LookAndFeel.UseDefaultLookAndFeel = false;
            // 
            // m_UserEditor
            // 
            resources.ApplyResources(this.m_UserEditor, "m_UserEditor");
            this.m_UserEditor.BackColor = System.Drawing.Color.White;
            this.m_UserEditor.MultirowEditingSupported = false;
            this.m_UserEditor.Name = "m_UserEditor";
            this.m_UserEditor.ShowGroupBox = true;
            // 
            // m_ModifiedGridColumn
            // 
            this.m_ModifiedGridColumn.AppearanceCell.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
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
            // m_UsernameGridColumn
            // 
            resources.ApplyResources(this.m_UsernameGridColumn, "m_UsernameGridColumn");
            this.m_UsernameGridColumn.FieldName = "Username";
            this.m_UsernameGridColumn.Name = "m_UsernameGridColumn";
            // 
            // m_FirstNameGridColumn
            // 
            resources.ApplyResources(this.m_FirstNameGridColumn, "m_FirstNameGridColumn");
            this.m_FirstNameGridColumn.FieldName = "FirstName";
            this.m_FirstNameGridColumn.Name = "m_FirstNameGridColumn";
            // 
            // m_LastNameGridColumn
            // 
            resources.ApplyResources(this.m_LastNameGridColumn, "m_LastNameGridColumn");
            this.m_LastNameGridColumn.FieldName = "LastName";
            this.m_LastNameGridColumn.Name = "m_LastNameGridColumn";
            // 
            // m_OrganizationGridColumn
            // 
            resources.ApplyResources(this.m_OrganizationGridColumn, "m_OrganizationGridColumn");
            this.m_OrganizationGridColumn.FieldName = "Organization";
            this.m_OrganizationGridColumn.Name = "m_OrganizationGridColumn";
            // 
            // m_BusinessEmailGridColumn
            // 
            resources.ApplyResources(this.m_BusinessEmailGridColumn, "m_BusinessEmailGridColumn");
            this.m_BusinessEmailGridColumn.FieldName = "BusinessEmail";
            this.m_BusinessEmailGridColumn.Name = "m_BusinessEmailGridColumn";
            // 
            // m_MobileEmailGridColumn
            // 
            resources.ApplyResources(this.m_MobileEmailGridColumn, "m_MobileEmailGridColumn");
            this.m_MobileEmailGridColumn.FieldName = "MobileEmail";
            this.m_MobileEmailGridColumn.Name = "m_MobileEmailGridColumn";
            // 
            // m_AccessLevelGridColumn
            // 
            resources.ApplyResources(this.m_AccessLevelGridColumn, "m_AccessLevelGridColumn");
            this.m_AccessLevelGridColumn.FieldName = "AccessLevel";
            this.m_AccessLevelGridColumn.FilterMode = DevExpress.XtraGrid.ColumnFilterMode.DisplayText;
            this.m_AccessLevelGridColumn.Name = "m_AccessLevelGridColumn";
            this.m_AccessLevelGridColumn.SortMode = DevExpress.XtraGrid.ColumnSortMode.DisplayText;
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_UserEditor);
            this.Name = "UsersDisplayPanel";
            this.Controls.SetChildIndex(this.m_ButtonPanel, 0);
            this.Controls.SetChildIndex(this.m_GridControl, 0);
            this.Controls.SetChildIndex(this.m_UserEditor, 0);
            this.m_ButtonPanel.ResumeLayout(false);
            this.m_ButtonPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_GridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_GridControl)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion Component Designer generated code
        #endregion non-derived methods
    }
}
