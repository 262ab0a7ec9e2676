/*
 * Test scaffolding that drives the real User Manager dialogue as a Windows Forms window.
 * TestDialogue swaps in a ProbeContent and records message boxes, answering each with Answer.
 * ProbeContent keeps a failed load or save task in FailedTask for inspection. DialogueTest gives
 * every test its own copy of the seed store at one shared path, opens and closes dialogues, and
 * reaches controls by name. Because all tests write that one file, the assembly attribute turns
 * off parallel test runs.
 */
using System;
using System.Data;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

using ValreNex.Classification.UILogic;
using ValreNex.Controls.WinForms.ConfigurationPanels;
using ValreNex.Controls.WinForms.UserManager;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace UserManagerTests
{
    /// <summary>
    /// The User Manager dialogue as the Management Console shows it. Its message boxes are recorded
    /// and answered with Answer; a failed load or save of its content is kept in FailedTask
    /// instead of being reported in a message box.
    /// </summary>
    public class TestDialogue : UserManagerDialogue
    {
        /// <summary>
        /// Passed to the base constructor and set as the content's current user, so the dialogue
        /// runs as this account.
        /// </summary>
        public const string AdminId = "3b0e8c52-0000-4000-8000-000000000001";

        public string LastMessage;
        /// <summary>
        /// No is the default, so a discard question keeps the dialogue open unless a test sets Yes.
        /// </summary>
        public DialogResult Answer = DialogResult.No;

        public TestDialogue() : base(AdminId)
        {
        }

        public ProbeContent Probe
        {
            get
            {
                // The cast holds only because Init puts a ProbeContent in Content.
                return (ProbeContent)Content;
            }
        }

        public bool HasChanges
        {
            get
            {
                // Exposes the base's protected change check to the assertions.
                return DisplayDataHasChanges();
            }
        }

        /// <summary>
        /// Replaces the content with a ProbeContent so load and save failures reach FailedTask
        /// instead of a message box.
        /// </summary>
        protected override void Init()
        {
            Content = new ProbeContent();
            ((UserManager)Content).CurrentUserID = AdminId;
        }

        /// <summary>
        /// No box is shown: the text is kept for assertions and Answer is returned as though the
        /// user had clicked it.
        /// </summary>
        protected override DialogResult ShowMessageBox(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            LastMessage = text;
            return Answer;
        }
    }

    public class ProbeContent : UserManager
    {
        public TaskBase FailedTask;

        /// <summary>
        /// The text UserManager shows in its "Error saving user data" box.
        /// </summary>
        public string GetSaveErrorMessage(bool isDuplicateUserError, bool isDuplicateGroupError, string itemName)
        {
            // GetSaveErrorMessage is non-public on UserManager, so it is found and called through
            // reflection with its three arguments in order.
            MethodInfo method = typeof(UserManager).GetMethod("GetSaveErrorMessage", BindingFlags.NonPublic | BindingFlags.Instance);
            return (string)method.Invoke(this, new object[] { isDuplicateUserError, isDuplicateGroupError, itemName });
        }

        protected override void RetrieveDataComplete(TaskBase task, EventArgs e)
        {
            // Only a task that finished as expected takes the normal completion path; any other
            // task is stored for assertions and goes no further.
            if (task.FinishedAsExpected)
            {
                base.RetrieveDataComplete(task, e);
            }
            else
            {
                FailedTask = task;
            }
        }

        protected override void SaveDataComplete(TaskBase task, EventArgs e)
        {
            if (task.FinishedAsExpected)
            {
                base.SaveDataComplete(task, e);
            }
            else
            {
                FailedTask = task;
            }
        }
    }

    /// <summary>
    /// Each test starts on a fresh copy of the seeded user store and works the dialogue through
    /// its controls, found by name.
    /// </summary>
    public abstract class DialogueTest : IDisposable
    {
        protected const string Users = "m_UsersDisplayPanel";
        protected const string Groups = "m_GroupsDisplayPanel";
        protected const string GlobalGroupId = "6f1c2a40-0000-4000-8000-000000000001";
        protected static readonly string StorePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UserData.xml");
        protected static readonly string SeedPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SeedUserData.xml");

        protected TestDialogue m_Dialogue;

        protected DialogueTest()
        {
            // Overwrites the store left by an earlier test, so each test starts from the seed
            // content.
            File.Copy(SeedPath, StorePath, true);
        }

        public void Dispose()
        {
            if (m_Dialogue != null)
            {
                // Answering Yes discards any unsaved changes when the close asks, so the close
                // goes through.
                m_Dialogue.Answer = DialogResult.Yes;
                m_Dialogue.Close();
                m_Dialogue.Dispose();
            }
        }

        /// <summary>
        /// Closes the open dialogue, discarding its changes, and opens a new one.
        /// </summary>
        protected void Open()
        {
            // Closes any earlier dialogue first, so a test may call Open twice.
            Dispose();
            m_Dialogue = new TestDialogue();
            m_Dialogue.Show();
            // Runs queued window messages so the controls are up to date before the test reads
            // them.
            Application.DoEvents();
        }

        protected void ClickDialogueButton(string buttonName)
        {
            Find<Button>(buttonName).PerformClick();
        }

        protected void AddUser(string username)
        {
            ShowTab(0);
            // Both panels have controls with the same names, so every lookup is limited to the
            // named panel.
            Click(Users, "m_NewButton");
            Type(Users, "m_UsernameTextBox", username);
            Type(Users, "m_PasswordTextBox", "pw");
            Type(Users, "m_ReenterPasswordTextBox", "pw");
        }

        protected void AddGroup(string groupName)
        {
            ShowTab(1);
            Click(Groups, "m_NewButton");
            Type(Groups, "m_GroupNameTextBox", groupName);
        }

        /// <summary>
        /// The user's item in the group editor's checked list of users.
        /// </summary>
        protected ListViewItem Member(string text)
        {
            return Find<ListView>(Groups, "m_UserListView").FindItemWithText(text);
        }

        protected T Find<T>(string name) where T : Control
        {
            // Searches all nested controls and takes the first match; a missing name throws on the
            // index and a wrong type throws on the cast.
            return (T)m_Dialogue.Controls.Find(name, true)[0];
        }

        protected T Find<T>(string panelName, string name) where T : Control
        {
            return (T)Find<Control>(panelName).Controls.Find(name, true)[0];
        }

        protected void Click(string panelName, string buttonName)
        {
            Find<Button>(panelName, buttonName).PerformClick();
        }

        protected void Type(string panelName, string textBoxName, string text)
        {
            Find<TextBox>(panelName, textBoxName).Text = text;
        }

        protected DataGridView Grid(string panelName)
        {
            return Find<DataGridView>(panelName, "m_GridControl");
        }

        /// <summary>
        /// Clicks the grid row whose column holds the value.
        /// </summary>
        protected void SelectRow(string panelName, string columnName, string value)
        {
            DataGridView grid = Grid(panelName);

            foreach (DataGridViewRow row in grid.Rows)
            {
                // The loop does not stop at a match, so if several rows hold the value the last
                // one becomes current.
                if ((string)((DataRowView)row.DataBoundItem)[columnName] == value)
                {
                    // In the grid's full-row selection mode, moving the current cell selects the
                    // whole row, and the grid view forwards the selection change.
                    grid.CurrentCell = row.Cells[1];
                }
            }
        }

        protected DataRow SelectedRow(string panelName)
        {
            // Throws if no row is selected.
            return ((DataRowView)Grid(panelName).SelectedRows[0].DataBoundItem).Row;
        }

        /// <summary>
        /// The message the editor shows beside the field.
        /// </summary>
        protected string FieldError(string panelName, string fieldName)
        {
            TextBox field = Find<TextBox>(panelName, fieldName);
            FieldInfo errorProvider = typeof(EditorBase).GetField("m_ErrorProvider", BindingFlags.NonPublic | BindingFlags.Instance);
            Control editor = field;

            // Walks up the parents to the nearest EditorBase, whose private error provider holds
            // the message; the field must sit inside one.
            while (!(editor is EditorBase))
            {
                editor = editor.Parent;
            }

            return ((ErrorProvider)errorProvider.GetValue(editor)).GetError(field);
        }

        protected void ShowTab(int index)
        {
            Find<TabControl>("m_TabControl").SelectedIndex = index;
            // Runs queued messages so that work started by the tab change is done before the next
            // step.
            Application.DoEvents();
        }
    }
}
