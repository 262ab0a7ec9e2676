/*
 * A Windows Forms panel that shows user accounts and user groups on two tab pages and loads and
 * saves them through a shared UserManagerDisplayManager. RetrieveData and SaveData disable the
 * panel and start work on the manager. The matching RetrieveDataComplete and SaveDataComplete
 * overrides take a task, check whether it finished as expected, and then re-enable the panel. A
 * successful load passes the manager's tables and the access-level names to both display panels.
 * Failures are logged and shown in a message box, and change notifications from either panel go to
 * the same HandleDisplayDataChangedEvent.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;

using ValreNex;
using ValreNex.Classification.UILogic;
using ValreNex.Controls.WinForms.ConfigurationPanels;
using ValreNex.SystemLog;
using ValreNex.Security.UserManager.Data;

namespace ValreNex.Controls.WinForms.UserManager
{
    /// <summary>
    /// Acts as host for the users and groups display panels, supplies their data, and turns task
    /// outcomes into change notifications for its container.
    /// </summary>
    public class UserManager : DisplayPanelHost
    {
        #region Constructors

        public UserManager()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // The same instance is available later through the DisplayManager property, which
            // calls GetInstance again if Uninitialize has cleared this field.
            m_DisplayManager = UserManagerDisplayManager.GetInstance();

            // Both panels forward their change events to HandleDisplayDataChangedEvent unchanged,
            // so the container cannot tell which tab raised an edit.
            m_UsersDisplayPanel.DisplayDataChanged += new DisplayDataChanged(m_UsersDisplayPanel_DisplayDataChangedEvent);
            m_GroupsDisplayPanel.DisplayDataChanged += new DisplayDataChanged(m_GroupsDisplayPanel_DisplayDataChangedEvent);
        }

        #endregion

        #region Public Properties

        public string CurrentUser
        {
            get
            {
                return m_CurrentUser;
            }
            set
            {
                m_CurrentUser = value;
            }
        }

        /// <summary>
        /// This value reaches the users panel only inside RetrieveDataComplete, so a change made
        /// after a load has no effect until the next load.
        /// </summary>
        public string CurrentUserID
        {
            get
            {
                return m_CurrentUserID;
            }
            set
            {
                m_CurrentUserID = value;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// After the field is cleared, any later use of DisplayManager calls GetInstance again
        /// rather than failing on null.
        /// </summary>
        public override void Uninitialize()
        {
            DisplayManager.Uninitialize();

            m_DisplayManager = null;
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// The panel stays disabled with a wait cursor until RetrieveDataComplete calls
        /// EnableDialogue, which it does on both success and failure.
        /// </summary>
        protected override void RetrieveData()
        {
            DisableDialogue();

            DisplayManager.InitDisplayTables();
        }

        protected override void RetrieveDataComplete(TaskBase task, EventArgs e)
        {
            if (task.FinishedAsExpected == true)
            {
                // This assignment must come first because its setter clears the cached hashtable,
                // so the reads below rebuild it from the new table; both panels then receive the
                // same Hashtable object.
                AccessLevelNamesTable = DisplayManager.AccessLevelTable;
                m_UsersDisplayPanel.AccessLevelNamesTable = AccessLevelNamesTable;
                m_UsersDisplayPanel.AccessLevelNamesHashtable = AccessLevelNamesHashtable;
                m_GroupsDisplayPanel.AccessLevelNamesHashtable = AccessLevelNamesHashtable;

                m_UsersDisplayPanel.CurrentUserID = CurrentUserID;
                m_UsersDisplayPanel.DisplayData = DisplayManager.UsersDisplayTable;
                m_GroupsDisplayPanel.DisplayData = DisplayManager.GroupsDisplayTable;
                // The groups panel receives the users table as its UserList as well as its own
                // groups table as DisplayData.
                m_GroupsDisplayPanel.UserList =  DisplayManager.UsersDisplayTable;

                // A ChangeType.None notification is raised after a successful load, which tells
                // the container that the data is fresh and has no edits.
                DisplayDataChangedEventArgs dataChangedEventArgs = new DisplayDataChangedEventArgs(ChangeType.None);
                HandleDisplayDataChangedEvent(dataChangedEventArgs);
            }
            else
            {
                // Report Error
                Exception ex = task.ThrownException;
                // The error is logged before the dialog is shown, so the log already holds the
                // entry while the modal box is open.
                Logger.Write(LogPriority.MEDIUM_ERROR, null, ex.Message, ex);
                ShowErrorDialogue(UserManagerResources.ErrorLoadingUserData, GetRetrieveDataErrorMessage());
            }

            EnableDialogue();
        }

        protected override void SaveData()
        {
            DisableDialogue();
            
            DisplayManager.SaveChanges();
        }

        protected override void SaveDataComplete(TaskBase task, EventArgs e)
        {
            // The container is notified in both cases, but the failure notification is raised
            // before HandleSaveError shows its dialog and writes its log entry.
            if (task.FinishedAsExpected == true)
            {
                // Tell our container that we've modified our local data.
                DisplayDataChangedEventArgs dataChangedEventArgs = new DisplayDataChangedEventArgs(ChangeType.ConfigurationModified);
                HandleDisplayDataChangedEvent(dataChangedEventArgs);
            }
            else
            {
                DisplayDataChangedEventArgs dataChangedEventArgs = new DisplayDataChangedEventArgs(ChangeType.ConfigurationModifiedWithError);
                HandleDisplayDataChangedEvent(dataChangedEventArgs);

                // Deal with these specific Save Errors.
                HandleSaveError ( task.ThrownException );
            }

            EnableDialogue();
        }
        #endregion

        #region Private Properties

        /// <summary>
        /// Lazy getter, so the methods that use the manager work after Uninitialize has set the
        /// field to null.
        /// </summary>
        private UserManagerDisplayManager DisplayManager
        {
            get
            {
                if ( m_DisplayManager == null )
                {
                    m_DisplayManager = UserManagerDisplayManager.GetInstance();
                }

                return m_DisplayManager;
            }
        } // end DisplayManager property

        private DataTable AccessLevelNamesTable
        {
            get
            {
                return m_AccessLevelNamesTable;
            }
            set
            {
                // Clearing the cache here ties the hashtable to the current table; it is rebuilt
                // on the next read.
                m_AccessLevelNamesTable = value;
                m_AccessLevelNamesHashtable = null;
            }
        }

        private Hashtable AccessLevelNamesHashtable
        {
            get
            {
                // Requires AccessLevelNamesTable to be set before the first read, and both columns
                // must hold strings, because each value is cast directly with (string).
                if (m_AccessLevelNamesHashtable == null)
                {
                    m_AccessLevelNamesHashtable = new Hashtable();
                    // now load table with data so we don't have to do it everytime we show the UserProperties dialog.
                    foreach (DataRow row in AccessLevelNamesTable.Rows)
                    {
                        // The hashtable is filled on first read after the access-level table is
                        // assigned, and rebuilt after each new assignment. Duplicate role IDs do
                        // not throw: the last row read wins.
                        string roleId = (string)row[ UserManagerConstants.c_AccessLevelRoleIdColumnName ];
                        string roleName = (string)row[ UserManagerConstants.c_AccessLevelRoleNameColumnName ];
                        m_AccessLevelNamesHashtable[roleId] = roleName;
                    }
                }

                return m_AccessLevelNamesHashtable;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// DisableDialogue and EnableDialogue are used in pairs around each load and save, and
        /// disabling the whole control blocks input to both tabs.
        /// </summary>
        private void DisableDialogue() 
        {
            this.Cursor = Cursors.WaitCursor;
            this.Enabled = false;
        }

        private void EnableDialogue() 
        {
            this.Cursor = Cursors.Default;
            this.Enabled = true;
        }

        private void ShowErrorDialogue(string caption, string msg)
        {
            MessageBox.Show(msg, caption,
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Sorts the error by its message text and not by its exception type. Any exception whose
        /// message contains either duplicate marker is cast to DuplicateUserDataException to read
        /// the conflicting name. Duplicates are logged at LOW_ERROR and all other errors at
        /// MEDIUM_ERROR. The dialog is shown before the log entry is written.
        /// </summary>
        private void HandleSaveError( Exception ex )
        {
            string exceptionMsg = ex.Message;

            bool isDuplicateUserException = IsDuplicateUserNameException(exceptionMsg);
            bool isDuplicateGroupException = IsDuplicateGroupNameException(exceptionMsg);

            string userDataValue = string.Empty;

            string errorMessage = string.Empty;

            LogPriority logPriority;

            if (isDuplicateUserException || isDuplicateGroupException )
            {

                DuplicateUserDataException userEx = (DuplicateUserDataException) ex;

                userDataValue = userEx.UserDataValue;

                logPriority = LogPriority.LOW_ERROR;
            }
            else
            {
                logPriority = LogPriority.MEDIUM_ERROR;
            }

            // Get error message String.
            errorMessage = GetSaveErrorMessage(isDuplicateUserException, isDuplicateGroupException, userDataValue);


            // Show Error Dialogue
            ShowErrorDialogue(UserManagerResources.ErrorSavingUserData, errorMessage);

            // Write Stack Trace to System Log.
            Logger.Write(logPriority, null, ex.Message, ex);
        }

        private bool IsDuplicateUserNameException(string exceptionMsg)
        {
            // String.Contains is an ordinal, case-sensitive match, so the marker text must appear
            // exactly.
            return exceptionMsg.Contains(IoneUserData.c_DuplicateUserExceptionMsg);
        }

        
        private bool IsDuplicateGroupNameException(string exceptionMsg)
        {
            return exceptionMsg.Contains(IoneUserData.c_DuplicateGroupExceptionMsg);
        }

        private string GetRetrieveDataErrorMessage()
        {
            // Builds the first line, a blank line, and then two more lines, one for the log hint
            // and one for the administrator hint.
            StringBuilder errorMessage = new StringBuilder(UserManagerResources.UnableToRetrieveUserDataFromDatabase);

            errorMessage.Append("\n\n");

            errorMessage.Append(UserManagerResources.SeeSystemLogForMoreInformation);

            errorMessage.Append("\n");

            errorMessage.Append(UserManagerResources.ContactAdministratorIfProblemContinues);

            return errorMessage.ToString();
        }

        /// <summary>
        /// The user check comes first, so when both flags are true only the user-account text is
        /// added. itemName fills the {0} placeholders in the formatted resources and is empty in
        /// the unknown-error branch, where nothing uses it.
        /// </summary>
        private string GetSaveErrorMessage(bool isDuplicateUserError, bool isDuplicateGroupError, string itemName)
        {
            StringBuilder errorMessage = new StringBuilder(UserManagerResources.UnableToSaveChangesToDatabase + "\n\n");

            if (isDuplicateUserError == true)
            {
                errorMessage.Append(string.Format(UserManagerResources.UserAccountExists, itemName));
                
                errorMessage.Append("\n");
                
                errorMessage.Append(string.Format(UserManagerResources.PleaseDeleteUserAccountOrRename, itemName));
            }
            else if(isDuplicateGroupError == true )
            {
                errorMessage.Append(string.Format(UserManagerResources.UserGroupExists, itemName));

                errorMessage.Append("\n");

                errorMessage.Append(string.Format(UserManagerResources.PleaseDeleteUserGroupOrRename, itemName));
            }
            else
            {
                errorMessage.Append(UserManagerResources.UnknownErrorOccurred);

                errorMessage.Append("\n");

                errorMessage.Append(UserManagerResources.SeeSystemLogForMoreInformation);

                errorMessage.Append("\n");

                errorMessage.Append(UserManagerResources.ContactAdministratorIfProblemContinues);
            }

            return errorMessage.ToString();
        }

        #endregion
        
        #region Event Delegate Methods

        private void m_UsersDisplayPanel_DisplayDataChangedEvent(DisplayDataChangedEventArgs args)
        {
            HandleDisplayDataChangedEvent(args);
        }
        private void m_GroupsDisplayPanel_DisplayDataChangedEvent(DisplayDataChangedEventArgs args)
        {
            HandleDisplayDataChangedEvent(args);
        }

        #endregion

        #region Windows Form Designer generated code

        //Constants (private)
        private const string c_DuplicateUserNameErrorString = "duplicate username";
        private const string c_DuplicateGroupNameErrorString = " duplicate group name";

        //Data (private)
        private string m_CurrentUser;
        private string m_CurrentUserID;
        /// <summary>
        /// A null value means the manager has not been fetched yet or has been released by
        /// Uninitialize.
        /// </summary>
        private UserManagerDisplayManager m_DisplayManager = null;
        private DataTable m_AccessLevelNamesTable = null;
        /// <summary>
        /// A null value means the lookup has not been built for the current access-level table.
        /// </summary>
        private Hashtable m_AccessLevelNamesHashtable = null;

        //Controls (private)
        private DevExpress.XtraTab.XtraTabControl m_TabControl;
        private DevExpress.XtraTab.XtraTabPage m_UsersTabPage;
        private DevExpress.XtraTab.XtraTabPage m_GroupsTabPage;
        private UsersDisplayPanel m_UsersDisplayPanel;
        private GroupsDisplayPanel m_GroupsDisplayPanel;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
                 #endregion
        
        #region Component Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Only the designer container is disposed here; the display manager is released
            // separately through Uninitialize.
            if ( disposing )
            {
                if ( components != null )
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( UserManager ) );
            m_TabControl = new DevExpress.XtraTab.XtraTabControl();
            m_UsersTabPage = new DevExpress.XtraTab.XtraTabPage();
            m_UsersDisplayPanel = new ValreNex.Controls.WinForms.UsersDisplayPanel();
            m_GroupsTabPage = new DevExpress.XtraTab.XtraTabPage();
            m_GroupsDisplayPanel = new ValreNex.Controls.WinForms.UserManager.GroupsDisplayPanel();
            ( ( System.ComponentModel.ISupportInitialize ) ( m_TabControl ) ).BeginInit();
            m_TabControl.SuspendLayout();
            m_UsersTabPage.SuspendLayout();
            m_GroupsTabPage.SuspendLayout();
            SuspendLayout();
            // 
            // m_TabControl
            // 
            resources.ApplyResources( m_TabControl, "m_TabControl" );
            m_TabControl.Name = "m_TabControl";
            m_TabControl.SelectedTabPage = m_UsersTabPage;
            m_TabControl.TabPages.AddRange( new DevExpress.XtraTab.XtraTabPage[] {
            m_UsersTabPage,
            m_GroupsTabPage} );
            // 
            // m_UsersTabPage
            // 
            m_UsersTabPage.Controls.Add( m_UsersDisplayPanel );
            m_UsersTabPage.Name = "m_UsersTabPage";
            resources.ApplyResources( m_UsersTabPage, "m_UsersTabPage" );
            // 
            // m_UsersDisplayPanel
            // 
            m_UsersDisplayPanel.AccessLevelNamesHashtable = ( ( System.Collections.Hashtable ) ( null ) );
            m_UsersDisplayPanel.AccessLevelNamesTable = ( ( System.Data.DataTable ) ( null ) );
            resources.ApplyResources( m_UsersDisplayPanel, "m_UsersDisplayPanel" );
            m_UsersDisplayPanel.BackColor = System.Drawing.Color.White;
            m_UsersDisplayPanel.CurrentUserID = null;
            m_UsersDisplayPanel.DisplayData = ( ( System.Data.DataTable ) ( null ) );
            m_UsersDisplayPanel.Name = "m_UsersDisplayPanel";
            m_UsersDisplayPanel.ShowHelpLink = true;
            // 
            // m_GroupsTabPage
            // 
            m_GroupsTabPage.Controls.Add( m_GroupsDisplayPanel );
            m_GroupsTabPage.Name = "m_GroupsTabPage";
            resources.ApplyResources( m_GroupsTabPage, "m_GroupsTabPage" );
            // 
            // m_GroupsDisplayPanel
            // 
            m_GroupsDisplayPanel.BackColor = System.Drawing.Color.White;
            m_GroupsDisplayPanel.DisplayData = ( ( System.Data.DataTable ) ( null ) );
            resources.ApplyResources( m_GroupsDisplayPanel, "m_GroupsDisplayPanel" );
            m_GroupsDisplayPanel.Name = "m_GroupsDisplayPanel";
            m_GroupsDisplayPanel.ShowHelpLink = false;
            // 
            // $this
            // 
            resources.ApplyResources( this, "$this" );
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.Color.White;
            Controls.Add( m_TabControl );
            Name = "UserManager";
            ( ( System.ComponentModel.ISupportInitialize ) ( m_TabControl ) ).EndInit();
            m_TabControl.ResumeLayout( false );
            m_UsersTabPage.ResumeLayout( false );
            m_GroupsTabPage.ResumeLayout( false );
            ResumeLayout( false );

        }
        #endregion

    }
}
