using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using ValreNex.Controls.WinForms.UserManager;

namespace ValreNex.Controls.WinForms.ConfigurationPanels
{
    /// <summary>
    /// The edit area below a display panel's grid. The panel hands it the selected rows; it shows
    /// the first, writes the operator's edits into it, checks it and says whether it has an error.
    /// </summary>
    public abstract class EditorBase : UserControl
    {
        #region Delegates and Events

        public delegate void EditorDataChanged(EditorDataChangedEventArgs args);

        /// <summary>
        /// Raised after each edit the operator makes, once the row is written and checked.
        /// </summary>
        public event EditorDataChanged EditorDataChangedEvent;

        #endregion

        #region Constructors

        protected EditorBase()
        {
            m_FieldPanel = new Panel();
            m_FieldPanel.Dock = DockStyle.Fill;

            m_GroupBox = new GroupBox();
            m_GroupBox.Dock = DockStyle.Fill;
            m_GroupBox.Controls.Add(m_FieldPanel);
            this.Controls.Add(m_GroupBox);

            m_ErrorProvider = new ErrorProvider();
            m_ErrorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// When true the fields are framed in a GroupBox that carries the editor's title.
        /// </summary>
        public bool ShowGroupBox
        {
            get
            {
                return m_GroupBox.Visible;
            }
            set
            {
                m_GroupBox.Visible = value;
                m_FieldPanel.Parent = value ? (Control)m_GroupBox : this;
            }
        }

        public bool MultirowEditingSupported
        {
            get
            {
                return m_MultirowEditingSupported;
            }
            set
            {
                m_MultirowEditingSupported = value;
            }
        }

        public string RowModifiedIndicator
        {
            get
            {
                return UserManagerResources.ModifiedIndicator;
            }
        }

        public string RowHasErrorIndicator
        {
            get
            {
                return UserManagerResources.ErrorIndicator;
            }
        }

        /// <summary>
        /// A new row shows as modified.
        /// </summary>
        public string RowIsNewIndicator
        {
            get
            {
                return UserManagerResources.ModifiedIndicator;
            }
        }

        /// <summary>
        /// The rows selected in the panel's grid; the first is shown and edited.
        /// </summary>
        public DataRow[] SelectedRows
        {
            get
            {
                return m_SelectedRows;
            }
            set
            {
                m_SelectedRows = value;

                m_ShowingData = true;
                foreach (TextBox textBox in m_TextFields)
                {
                    textBox.Text = (CurrentRow == null) ? string.Empty : CurrentRow[(string)textBox.Tag] as string;
                }
                ShowData();
                m_ShowingData = false;

                if (CurrentRow == null)
                {
                    m_ErrorProvider.Clear();
                    m_HasError = false;
                }
                else
                {
                    m_HasError = !ValidateData();
                }
            }
        }

        /// <summary>
        /// Whether the shown row failed a check when it was last shown or edited.
        /// </summary>
        public bool HasError
        {
            get
            {
                return m_HasError;
            }
        }

        #endregion

        #region Protected Properties

        protected DataRow CurrentRow
        {
            get
            {
                return (m_SelectedRows.Length > 0) ? m_SelectedRows[0] : null;
            }
        }

        protected string Title
        {
            set
            {
                m_GroupBox.Text = value;
            }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Shows the current row (null: none) in the fields that are not text fields.
        /// </summary>
        protected abstract void ShowData();

        /// <summary>
        /// Checks the current row, shows each field's message beside it and returns whether the
        /// row passed every check.
        /// </summary>
        protected abstract bool ValidateData();

        /// <summary>
        /// The arguments the editor raises for an edit of a text field.
        /// </summary>
        protected virtual EditorDataChangedEventArgs CreateTextChangedEventArgs()
        {
            return new EditorDataChangedEventArgs();
        }

        /// <summary>
        /// Adds a captioned text box whose text is the value of the column in the current row.
        /// </summary>
        protected TextBox AddTextField(string name, string caption, string columnName, int x, int y)
        {
            AddLabel(caption, x, y + 3);

            TextBox textBox = new TextBox();
            textBox.Name = name;
            textBox.Tag = columnName;
            textBox.Location = new Point(x + 120, y);
            textBox.Size = new Size(220, 20);
            textBox.TextChanged += new EventHandler(TextField_TextChanged);

            AddField(textBox);
            m_TextFields.Add(textBox);

            return textBox;
        }

        protected Label AddLabel(string caption, int x, int y)
        {
            Label label = new Label();
            label.Text = caption;
            label.Location = new Point(x, y);
            label.Size = new Size(115, 20);
            AddField(label);

            return label;
        }

        protected void AddField(Control control)
        {
            m_FieldPanel.Controls.Add(control);
        }

        /// <summary>
        /// Shows the message beside the control (null: none) and returns whether there was none.
        /// </summary>
        protected bool ShowFieldError(Control control, string message)
        {
            m_ErrorProvider.SetError(control, (message == null) ? string.Empty : message);

            return (message == null);
        }

        /// <summary>
        /// Whether another row of the current row's table holds the column's value, ignoring case.
        /// </summary>
        protected bool ValueExistsInOtherRow(string columnName)
        {
            string value = (string)CurrentRow[columnName];

            foreach (DataRow row in CurrentRow.Table.Rows)
            {
                if (row != CurrentRow && row.RowState != DataRowState.Deleted &&
                    string.Equals(row[columnName] as string, value, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Checks the current row and tells the panel about the edit.
        /// </summary>
        protected void OnEditorDataChanged(EditorDataChangedEventArgs args)
        {
            m_HasError = !ValidateData();

            if (EditorDataChangedEvent != null)
            {
                EditorDataChangedEvent(args);
            }
        }

        #endregion

        #region Event Delegate Methods

        private void TextField_TextChanged(object sender, EventArgs e)
        {
            if (m_ShowingData || CurrentRow == null)
            {
                return;
            }

            TextBox textBox = (TextBox)sender;
            CurrentRow[(string)textBox.Tag] = textBox.Text;

            OnEditorDataChanged(CreateTextChangedEventArgs());
        }

        #endregion

        #region Data

        /// <summary>
        /// True while the current row is being shown, so that filling a field is no edit.
        /// </summary>
        protected bool m_ShowingData = false;

        private DataRow[] m_SelectedRows = new DataRow[0];
        private bool m_MultirowEditingSupported = false;
        private bool m_HasError = false;
        private readonly List<TextBox> m_TextFields = new List<TextBox>();
        private readonly GroupBox m_GroupBox;
        private readonly Panel m_FieldPanel;
        private readonly ErrorProvider m_ErrorProvider;

        #endregion
    }
}
