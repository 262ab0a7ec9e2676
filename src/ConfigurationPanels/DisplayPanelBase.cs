/*
 * Binds a DataTable to a grid and keeps the Editor, the buttons and the container in step with it.
 * Each grid selection change hands the selected rows to the Editor and recomputes which of the
 * Editor, Delete and Revert are enabled. New, Delete, Revert and each Editor edit change the rows
 * and then call RaiseDisplayDataChanged. That call reports Error, Modified or Unchanged, tagged
 * with the subclass's ComponentId. An Editor edit first writes an indicator into the edited row's
 * RowModifiedColumnName column.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;

namespace ValreNex.Controls.WinForms.ConfigurationPanels
{
    /// <summary>
    /// A grid of the display data on top, the New, Delete and Revert buttons and the help link
    /// below it, and the subclass's Editor below them. Tells its container after each change
    /// whether its data changed, has errors, or is back to what was loaded.
    /// </summary>
    public abstract class DisplayPanelBase : UserControl
    {
        #region Constructors

        protected DisplayPanelBase()
        {
            InitializeComponent();
        }

        #endregion

        #region Events

        public event DisplayDataChanged DisplayDataChanged;

        #endregion

        #region Public Properties

        public DataTable DisplayData
        {
            get
            {
                return m_DisplayData;
            }
            // New is enabled only when there is a table to add rows to, and row 0 is selected so
            // the grid starts on the first row.
            set
            {
                m_DisplayData = value;
                m_GridControl.DataSource = value;
                m_NewButton.Enabled = (value != null);

                m_GridView.SelectRow(0);
            }
        }

        public bool ShowHelpLink
        {
            get
            {
                return m_ShowHelpLink;
            }
            set
            {
                m_ShowHelpLink = value;
                m_HelpLinkLabel.Visible = value;
            }
        }

        public EditorBase Editor
        {
            get
            {
                return m_Editor;
            }
            set
            {
                // The Editor stays disabled until a selection enables it, and its edits come back
                // through Editor_EditorDataChanged.
                m_Editor = value;
                m_Editor.Enabled = false;
                m_Editor.EditorDataChangedEvent += new EditorBase.EditorDataChanged(Editor_EditorDataChanged);
            }
        }

        #endregion

        #region Abstract Property and Method Definitions

        protected abstract string ComponentId
        {
            get;
        }

        /// <summary>
        /// The column that holds each row's error, new or modified indicator.
        /// </summary>
        protected abstract string RowModifiedColumnName
        {
            get;
        }

        protected abstract bool RevertButtonIsEnabled();

        protected abstract bool DisplayDataHasErrors();

        protected abstract void HandleHelpLinkClick();

        #endregion

        #region Virtual Methods

        /// <summary>
        /// Hands the selected rows to the Editor; called only while a row is selected.
        /// </summary>
        protected virtual void HandleGridSelectionChanged()
        {
            // The rows are stored so that the Editor, Delete, Revert and Editor_EditorDataChanged
            // all work on the same rows.
            m_SelectedRows = m_GridView.GetSelectedDataRows();

            Editor.SelectedRows = m_SelectedRows;

            ToggleEditorEnabled();

            m_DeleteButton.Enabled = DeleteButtonIsEnabled();
            m_RevertButton.Enabled = RevertButtonIsEnabled();
        }

        protected virtual void ToggleEditorEnabled()
        {
            // One selected row always enables editing, and several rows enable it only when the
            // Editor supports that. For example, 3 rows with MultirowEditingSupported false leave
            // it disabled, and 0 rows disable it.
            Editor.Enabled = (m_SelectedRows.Length == 1) || (m_SelectedRows.Length > 1 && Editor.MultirowEditingSupported);
        }

        protected virtual bool DeleteButtonIsEnabled()
        {
            return (m_SelectedRows.Length > 0);
        }

        protected virtual void InitNewRow(DataRow row)
        {
        }

        /// <summary>
        /// Rejects the selected rows' changes and shows them again.
        /// </summary>
        protected virtual void HandleRevertButtonClick(object sender, EventArgs e)
        {
            foreach (DataRow row in m_SelectedRows)
            {
                // RejectChanges restores a modified row to its loaded values and removes a row
                // added since loading from the table.
                row.RejectChanges();
            }

            // The selection is read again afterwards, so the Editor and the buttons match the
            // reverted rows.
            HandleGridSelectionChanged();

            RaiseDisplayDataChanged();
        }

        #endregion

        #region Private Methods

        private void RaiseDisplayDataChanged()
        {
            // Error outranks Modified: a table with changes and an error row reports Error.
            // GetChanges returns null when no row is added, modified or deleted, which leaves
            // Unchanged.
            ChangeType changeType = ChangeType.Unchanged;

            if (DisplayDataHasErrors())
            {
                changeType = ChangeType.Error;
            }
            else if (DisplayData.GetChanges() != null)
            {
                changeType = ChangeType.Modified;
            }

            DisplayDataChangedEventArgs args = new DisplayDataChangedEventArgs(changeType);
            args.ComponentId = ComponentId;

            if (DisplayDataChanged != null)
            {
                DisplayDataChanged(args);
            }
        }

        #endregion

        #region Event Delegate Methods

        private void m_GridView_SelectionChanged(object sender, EventArgs e)
        {
            // Until an Editor is set, selection changes update nothing. An empty selection clears
            // the Editor and disables it, Delete and Revert without calling
            // HandleGridSelectionChanged.
            if (Editor == null)
            {
                return;
            }

            if (m_GridView.GetSelectedDataRows().Length > 0)
            {
                HandleGridSelectionChanged();
            }
            else
            {
                m_SelectedRows = new DataRow[0];
                Editor.SelectedRows = m_SelectedRows;
                Editor.Enabled = false;
                m_DeleteButton.Enabled = false;
                m_RevertButton.Enabled = false;
            }
        }

        private void m_NewButton_Click(object sender, EventArgs e)
        {
            DataRow row = DisplayData.NewRow();
            // InitNewRow fills the row before it joins the table, so the row enters as Added with
            // those values and is then selected.
            InitNewRow(row);
            DisplayData.Rows.Add(row);

            m_GridView.SelectRow(m_GridView.GetRowHandle(row));

            RaiseDisplayDataChanged();
        }

        private void m_DeleteButton_Click(object sender, EventArgs e)
        {
            foreach (DataRow row in m_GridView.GetSelectedDataRows())
            {
                // Delete removes a row added since loading outright and only marks any other row
                // Deleted, which still counts as a change.
                row.Delete();
            }

            m_GridView.SelectRow(0);

            RaiseDisplayDataChanged();
        }

        private void m_HelpLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            HandleHelpLinkClick();
        }

        /// <summary>
        /// Marks the edited row with the error, new or modified indicator.
        /// </summary>
        private void Editor_EditorDataChanged(EditorDataChangedEventArgs args)
        {
            // This is the first selected row, the one the Editor shows and edits.
            DataRow row = m_SelectedRows[0];

            // An error outranks the new state. An added row with an error gets the error
            // indicator; otherwise Added rows get the new indicator and all others the modified
            // one.
            if (Editor.HasError)
            {
                row[RowModifiedColumnName] = Editor.RowHasErrorIndicator;
            }
            else if (row.RowState == DataRowState.Added)
            {
                row[RowModifiedColumnName] = Editor.RowIsNewIndicator;
            }
            else
            {
                row[RowModifiedColumnName] = Editor.RowModifiedIndicator;
            }

            // Revert is refreshed here because the edit may change what RevertButtonIsEnabled
            // reports.
            m_RevertButton.Enabled = RevertButtonIsEnabled();

            RaiseDisplayDataChanged();
        }

        #endregion

        #region Data

        protected GridControl m_GridControl;
        protected GridView m_GridView;
        protected Panel m_ButtonPanel;
        protected SimpleButton m_NewButton;
        protected SimpleButton m_DeleteButton;
        protected SimpleButton m_RevertButton;
        /// <summary>
        /// The array starts empty rather than null, so Length checks work before any selection.
        /// </summary>
        protected DataRow[] m_SelectedRows = new DataRow[0];

        private LinkLabel m_HelpLinkLabel;
        private DataTable m_DisplayData;
        private EditorBase m_Editor;
        private bool m_ShowHelpLink = true;

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// New, Delete and Revert start disabled until data is set and rows are selected.
        /// </summary>
        private void InitializeComponent()
        {
            m_GridControl = new GridControl();
            m_GridView = new GridView();
            m_ButtonPanel = new Panel();
            m_NewButton = new SimpleButton();
            m_DeleteButton = new SimpleButton();
            m_RevertButton = new SimpleButton();
            m_HelpLinkLabel = new LinkLabel();
            m_ButtonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_GridControl
            // 
            m_GridControl.Location = new Point(3, 3);
            m_GridControl.MainView = m_GridView;
            m_GridControl.Name = "m_GridControl";
            m_GridControl.Size = new Size(995, 189);
            // 
            // m_GridView
            // 
            m_GridView.SelectionChanged += new EventHandler(m_GridView_SelectionChanged);
            // 
            // m_NewButton
            // 
            m_NewButton.Enabled = false;
            m_NewButton.Location = new Point(0, 3);
            m_NewButton.Name = "m_NewButton";
            m_NewButton.Click += new EventHandler(m_NewButton_Click);
            // 
            // m_DeleteButton
            // 
            m_DeleteButton.Enabled = false;
            m_DeleteButton.Location = new Point(80, 3);
            m_DeleteButton.Name = "m_DeleteButton";
            m_DeleteButton.Click += new EventHandler(m_DeleteButton_Click);
            // 
            // m_RevertButton
            // 
            m_RevertButton.Enabled = false;
            m_RevertButton.Location = new Point(160, 3);
            m_RevertButton.Name = "m_RevertButton";
            m_RevertButton.Click += new EventHandler(HandleRevertButtonClick);
            // 
            // m_HelpLinkLabel
            // 
            m_HelpLinkLabel.Location = new Point(955, 6);
            m_HelpLinkLabel.Name = "m_HelpLinkLabel";
            m_HelpLinkLabel.Size = new Size(40, 20);
            m_HelpLinkLabel.Text = "Help";
            m_HelpLinkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(m_HelpLinkLabel_LinkClicked);
            // 
            // m_ButtonPanel
            // 
            m_ButtonPanel.Controls.Add(m_NewButton);
            m_ButtonPanel.Controls.Add(m_DeleteButton);
            m_ButtonPanel.Controls.Add(m_RevertButton);
            m_ButtonPanel.Controls.Add(m_HelpLinkLabel);
            m_ButtonPanel.Location = new Point(3, 195);
            m_ButtonPanel.Name = "m_ButtonPanel";
            m_ButtonPanel.Size = new Size(995, 30);
            // 
            // DisplayPanelBase
            // 
            this.Controls.Add(m_GridControl);
            this.Controls.Add(m_ButtonPanel);
            this.Name = "DisplayPanelBase";
            m_ButtonPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
