/*
 * Hosts a DisplayPanelHost above OK, Cancel and Apply, and turns its change events and the button
 * clicks into calls on abstract members a subclass supplies. On load it calls Init and then
 * LoadData. Each event from Content is dispatched by its ChangeType, and after every event Apply's
 * enabled state is set from DisplayDataHasChanges. OK and Apply both save through ApplyChanges,
 * and OK closes only when no changes remain. Every close, whether from OK, Cancel or the window,
 * passes OnFormClosing, which asks before discarding changes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ValreNex.Controls.WinForms.ConfigurationPanels
{
    /// <summary>
    /// A dialogue that shows its Content above OK, Cancel and Apply. OK and Apply save the changes
    /// unless the data has errors; Cancel, or closing with changes, asks whether to discard them.
    /// </summary>
    public abstract class ConfigDialogueBase : Form
    {
        #region Constructors

        protected ConfigDialogueBase()
        {
            InitializeComponent();
        }

        #endregion

        #region Protected Properties

        /// <summary>
        /// Filled into the dialogue above the buttons; its changes are routed by their ChangeType.
        /// </summary>
        protected DisplayPanelHost Content
        {
            get
            {
                return m_Content;
            }
            // The content is docked to fill and brought to the front, so it is laid out after the
            // bottom-docked button panel and takes the space that remains.
            set
            {
                m_Content = value;
                m_Content.Dock = DockStyle.Fill;
                this.Controls.Add(m_Content);
                m_Content.BringToFront();
                m_Content.DisplayDataChanged += new DisplayDataChanged(Content_DisplayDataChanged);
            }
        }

        protected abstract string ApplicationName
        {
            get;
        }

        protected abstract string ApplicationType
        {
            get;
        }

        protected abstract string DiscardChangesDialogueTitle
        {
            get;
        }

        protected abstract string DiscardChangesDialogueMessage
        {
            get;
        }

        #endregion

        #region Protected Methods

        protected abstract void Init();

        protected abstract void LoadData();

        protected abstract string GetInvalidDataErrorMessage();

        protected virtual void HandleDataChangedEvent_DataLoaded(DisplayDataChangedEventArgs args)
        {
        }

        protected abstract void HandleDataChangedEvent_DataChanged(DisplayDataChangedEventArgs args);

        protected abstract void HandleDataChangedEvent_DataUnchanged(DisplayDataChangedEventArgs args);

        protected abstract void HandleDataChangedEvent_DataSaved(DisplayDataChangedEventArgs args);

        protected abstract bool DisplayDataHasChanges();

        protected abstract bool DisplayDataHasErrors();

        protected abstract void SaveChanges();

        protected abstract void HandleDialogueClosing();

        /// <summary>
        /// Every prompt and error message goes through here, owned by this form, and a subclass can
        /// override it to show them another way.
        /// </summary>
        protected virtual DialogResult ShowMessageBox(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(this, text, caption, buttons, icon);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            Init();
            LoadData();
        }

        /// <summary>
        /// This runs on every close, including the one after a successful OK. When changes remain
        /// and the operator answers No, the close is cancelled; otherwise HandleDialogueClosing
        /// runs.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);

            if (DisplayDataHasChanges() &&
                ShowMessageBox(DiscardChangesDialogueMessage, DiscardChangesDialogueTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                e.Cancel = true;
            }
            else
            {
                HandleDialogueClosing();
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Saves the changes unless the data has errors; returns whether no changes remain.
        /// </summary>
        private bool ApplyChanges()
        {
            // Errors come first: nothing is saved and the message is shown under ApplicationName,
            // so OK keeps the dialogue open.
            if (DisplayDataHasErrors())
            {
                ShowMessageBox(GetInvalidDataErrorMessage(), ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            if (DisplayDataHasChanges())
            {
                SaveChanges();
            }

            // Changes are asked about again after SaveChanges, so a save that leaves changes
            // behind returns false and OK does not close.
            return !DisplayDataHasChanges();
        }

        #endregion

        #region Event Delegate Methods

        private void Content_DisplayDataChanged(DisplayDataChangedEventArgs args)
        {
            // Modified and Error share one handler. Any other value, such as
            // ConfigurationModifiedWithError, calls no handler, but Apply is still refreshed
            // below.
            switch (args.ChangeType)
            {
                case ChangeType.None:
                    HandleDataChangedEvent_DataLoaded(args);
                    break;
                case ChangeType.Modified:
                case ChangeType.Error:
                    HandleDataChangedEvent_DataChanged(args);
                    break;
                case ChangeType.Unchanged:
                    HandleDataChangedEvent_DataUnchanged(args);
                    break;
                case ChangeType.ConfigurationModified:
                    HandleDataChangedEvent_DataSaved(args);
                    break;
            }

            // Apply is enabled exactly while the subclass reports changes, and this is checked
            // after the handler has run.
            m_ApplyButton.Enabled = DisplayDataHasChanges();
        }

        private void m_OKButton_Click(object sender, EventArgs e)
        {
            if (ApplyChanges())
            {
                Close();
            }
        }

        private void m_CancelButton_Click(object sender, EventArgs e)
        {
            // Cancel saves nothing; the discard prompt comes from OnFormClosing.
            Close();
        }

        private void m_ApplyButton_Click(object sender, EventArgs e)
        {
            // Unlike OK, the result is ignored and the dialogue stays open.
            ApplyChanges();
        }

        #endregion

        #region Data

        protected Button m_OKButton;
        protected Button m_CancelButton;
        protected Button m_ApplyButton;

        private Panel m_DialogueButtonPanel;
        private DisplayPanelHost m_Content;

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Apply starts disabled and first follows the data when Content raises a change.
        /// </summary>
        private void InitializeComponent()
        {
            m_OKButton = new Button();
            m_CancelButton = new Button();
            m_ApplyButton = new Button();
            m_DialogueButtonPanel = new Panel();
            m_DialogueButtonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_OKButton
            // 
            m_OKButton.Location = new Point(620, 8);
            m_OKButton.Name = "m_OKButton";
            m_OKButton.Click += new EventHandler(m_OKButton_Click);
            // 
            // m_CancelButton
            // 
            m_CancelButton.Location = new Point(700, 8);
            m_CancelButton.Name = "m_CancelButton";
            m_CancelButton.Click += new EventHandler(m_CancelButton_Click);
            // 
            // m_ApplyButton
            // 
            m_ApplyButton.Enabled = false;
            m_ApplyButton.Location = new Point(780, 8);
            m_ApplyButton.Name = "m_ApplyButton";
            m_ApplyButton.Click += new EventHandler(m_ApplyButton_Click);
            // 
            // m_DialogueButtonPanel
            // 
            m_DialogueButtonPanel.Controls.Add(m_OKButton);
            m_DialogueButtonPanel.Controls.Add(m_CancelButton);
            m_DialogueButtonPanel.Controls.Add(m_ApplyButton);
            m_DialogueButtonPanel.Dock = DockStyle.Bottom;
            m_DialogueButtonPanel.Height = 40;
            m_DialogueButtonPanel.Name = "m_DialogueButtonPanel";
            // 
            // ConfigDialogueBase
            // 
            this.Controls.Add(m_DialogueButtonPanel);
            this.Name = "ConfigDialogueBase";
            m_DialogueButtonPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
