namespace ValreNex.Controls.WinForms.UserManager
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Text;
    using System.Windows.Forms;
    using DevExpress.XtraEditors;
    using ValreNex.Classification.UILogic;
    using ValreNex.Controls.WinForms.ConfigurationPanels;

    /// <summary>
    /// Main dialogue for the User Manager.
    /// </summary>
    /// <remarks>Displays two tabs - one for maintaining the user account data,
    /// and one for maintaining the user group data.</remarks>
    public class UserManagerDialogue : ConfigDialogueBase
    {

        #region Constants

        /// <summary>
        /// Both constants hold the same text; the base dialogue reads them through ApplicationName
        /// and ApplicationType.
        /// </summary>
        private const string c_ApplicationName = "Management Console";

        private const string c_ApplicationType = "Management Console";
        #endregion

        #region Constructors

        /// <summary>
        /// currentUserID is kept for Init, which hands it to the UserManager content.
        /// </summary>
        public UserManagerDialogue(string currentUserID) : base()
        {

            //This call is required by the Windows Form Designer.
            InitializeComponent();

            m_CurrentUserID = currentUserID;

            // move buttons to the left - Users and Groups do not have PageNavigationButtonPanel
            this.m_ApplyButton.Location = new Point(780, this.m_ApplyButton.Location.Y);
            // The buttons sit 80 pixels apart, with OK at 620, Cancel at 700 and Apply at 780, so
            // they read OK, Cancel, Apply from left to right.
            this.m_CancelButton.Location = new Point(700, this.m_CancelButton.Location.Y);
            this.m_OKButton.Location = new Point(620, this.m_OKButton.Location.Y);
        }
        #endregion

        #region Abstract property definitions

        protected override string ApplicationName
        {
            get
            {
                return c_ApplicationName;
            }
        }

        protected override string ApplicationType
        {
            get
            {
                return c_ApplicationType;
            }
        }

        protected override string DiscardChangesDialogueTitle
        {
            get
            {
                return UserManagerResources.DiscardChanges;
            }
        }

        /// <summary>
        /// Builds the text shown when the dialogue closes with unsaved changes. The line for each
        /// changed tab is added only when its flag is set.
        /// </summary>
        protected override string DiscardChangesDialogueMessage
        {
            get
            {
                StringBuilder sb = new StringBuilder();

                if (m_UserDataHasChanged)
                {
                    sb.Append(UserManagerResources.UserDataHaschanged);
                    sb.Append("\n");
                }

                if (m_GroupDataHasChanged)
                {
                    sb.Append(UserManagerResources.GroupsDataHasChanged);
                }

                // This newline is always added. With only user data changed, it follows the user
                // line's own newline and leaves a blank line: "...has changed.\n\nClick Yes...".
                // With both tabs changed, the group line gets just this one newline.
                sb.Append("\n");
                sb.Append(UserManagerResources.ClickYesToDiscardChanges);

                sb.Append("\n");
                sb.Append(UserManagerResources.ClickNoToCancel);

                // The dialogue title is repeated as the closing question, after a blank line.
                sb.Append("\n\n");
                sb.Append(UserManagerResources.DiscardChanges);

                return sb.ToString();
            }
        }


        protected override void Init()
        {
            // TestDialogue overrides this to put in its own content. An override must also set
            // CurrentUserID.
            this.Content = new UserManager();
            ((UserManager)this.Content).CurrentUserID = m_CurrentUserID;
        }

        protected override void LoadData()
        {
            Content.Init();
        }

        /// <summary>
        /// Picks one sentence for the tabs that have errors. If neither error flag is set, the
        /// result is a leading space followed by the closing sentence.
        /// </summary>
        protected override string GetInvalidDataErrorMessage()
        {
            StringBuilder sb = new StringBuilder();

            if (m_UsersDataHasErrors && m_GroupsDataHasErrors)
            {
                sb.Append(UserManagerResources.UserAndGroupDataHaveErrors);
            }
            else if (m_UsersDataHasErrors)
            {
                sb.Append(UserManagerResources.UserDataHasErrors);
            }
            else if (m_GroupsDataHasErrors)
            {
                sb.Append(UserManagerResources.GroupDataHasErrors);
            }

            sb.Append(" ");
            sb.Append(UserManagerResources.ErrorsMustBeCorrectedBeforeSaving);

            return sb.ToString();

        }


        /// <summary>
        /// Flags are cleared after the base handling, so a fresh load starts with no changes and no
        /// errors.
        /// </summary>
        protected override void HandleDataChangedEvent_DataLoaded(DisplayDataChangedEventArgs args)
        {
            base.HandleDataChangedEvent_DataLoaded(args);
            ResetAllFlags();
        }


        /// <summary>
        /// Any change from a panel marks that tab as changed. The error flag follows only the
        /// latest change type, so a later valid edit clears an earlier error. Events from other
        /// component ids are ignored.
        /// </summary>
        protected override void HandleDataChangedEvent_DataChanged(DisplayDataChangedEventArgs args)
        {

            string componentId = args.ComponentId;
            ChangeType changeType = args.ChangeType;

            if (componentId == UserManagerConstants.c_UsersDisplayPanel)
            {
                this.m_UserDataHasChanged = true;

                if (changeType == ChangeType.Error)
                {
                    this.m_UsersDataHasErrors = true;
                }
                else
                {
                    this.m_UsersDataHasErrors = false;
                }
            }
            else if (componentId == UserManagerConstants.c_GroupsDisplayPanel)
            {
                this.m_GroupDataHasChanged = true;
                if (changeType == ChangeType.Error)
                {
                    this.m_GroupsDataHasErrors = true;
                }
                else
                {
                    this.m_GroupsDataHasErrors = false;
                }
            }
        }

        /// <summary>
        /// Clears both the change flag and the error flag of the one panel that reports it is back
        /// to its loaded state.
        /// </summary>
        protected override void HandleDataChangedEvent_DataUnchanged(DisplayDataChangedEventArgs args)
        {
            string componentId = args.ComponentId;

            if (componentId == UserManagerConstants.c_UsersDisplayPanel)
            {
                m_UserDataHasChanged = false;
                m_UsersDataHasErrors = false;
            }
            else if (componentId == UserManagerConstants.c_GroupsDisplayPanel)
            {
                m_GroupDataHasChanged = false;
                m_GroupsDataHasErrors = false;
            }
        }

        /// <summary>
        /// SaveChanges saves the whole Content in one call, so a save clears the flags of both
        /// tabs.
        /// </summary>
        protected override void HandleDataChangedEvent_DataSaved(DisplayDataChangedEventArgs args)
        {
            ResetAllFlags();
        }



        protected override bool DisplayDataHasChanges()
        {
            return (m_UserDataHasChanged || m_GroupDataHasChanged);
        }


        protected override bool DisplayDataHasErrors()
        {
            return (m_UsersDataHasErrors || m_GroupsDataHasErrors);
        }


        protected override void SaveChanges()
        {
            Content.Save();
        }

        #endregion

        #region Methods
        /// <summary>
        /// Uninitializes the content as the dialogue closes.
        /// </summary>
        protected override void HandleDialogueClosing()
        {
            Content.Uninitialize();
        }

        /// <remarks>"in case the dialogue is being initialized, reset the flags here."</remarks>
        private void ResetAllFlags()
        {
            m_UserDataHasChanged = false;
            m_UsersDataHasErrors = false;
            m_GroupDataHasChanged = false;
            m_GroupsDataHasErrors = false;
        }
        #endregion

        #region Component Designer variables
        //Required by the Component Designer
        private System.ComponentModel.IContainer components = null;
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserManagerDialogue));
            this.SuspendLayout();
            resources.ApplyResources(this.m_CancelButton, "m_CancelButton");
            resources.ApplyResources(this.m_OKButton, "m_OKButton");
            resources.ApplyResources(this.m_ApplyButton, "m_ApplyButton");
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.White;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            Name = "UserManagerDialogue";
            this.ResumeLayout(false);
        }
        #endregion


        /// <summary>
        /// A reference to the currently logged in user's id.
        /// </summary>
        private string m_CurrentUserID;

        // indicator that the user account data has changed
        private bool m_UserDataHasChanged = false;

        // indicator that the group data has changed
        private bool m_GroupDataHasChanged = false;

        // indicator that there are errors in the user account data
        private bool m_UsersDataHasErrors = false;

        // indicator that there are errors in the group data
        private bool m_GroupsDataHasErrors = false;
    }
}
