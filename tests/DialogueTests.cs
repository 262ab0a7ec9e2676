/*
 * These tests work through the User Manager dialogue by its controls and check its results on
 * screen, in the content probe and in the store file. They cover loading, a store that cannot be
 * read, saving refused because of validation errors, a successful save, a save refused because of
 * a duplicate, and closing with unsaved changes. Each test starts from the seed store, and some
 * compare the store file with the seed to show that nothing was written.
 */
using System.IO;
using System.Windows.Forms;
using System.Xml;

using ValreNex.Security.UserManager.Data;
using Xunit;

namespace UserManagerTests
{
    public class DialogueTests : DialogueTest
    {
        [Fact]
        public void OpensWithTheStoredUsersAndGroupsSelected()
        {
            Open();

            Assert.Equal("admin", SelectedRow(Users)["Username"]);
            // The cell is found by the grid column name that the grid view copies from its
            // GridColumn.
            Assert.Equal("Administrator", Grid(Users).Rows[0].Cells["m_AccessLevelGridColumn"].Value);
            Assert.Equal("admin", Find<TextBox>(Users, "m_UsernameTextBox").Text);
            Assert.Equal("Global", SelectedRow(Groups)["GroupName"]);
            Assert.Equal("Global", Find<TextBox>(Groups, "m_GroupNameTextBox").Text);
            // Apply stays disabled just after loading, because nothing has changed yet.
            Assert.False(Find<Button>("m_ApplyButton").Enabled);
        }

        [Fact]
        public void AStoreThatCannotBeReadFailsTheLoadAndLeavesTheDialogueUsable()
        {
            File.WriteAllText(StorePath, "not a user store");

            Open();

            // The load fails on the unreadable XML, and the probe keeps the failed task instead of
            // showing a message.
            Assert.IsType<XmlException>(m_Dialogue.Probe.FailedTask.ThrownException);
            Assert.Equal(0, Grid(Users).Rows.Count);
            Assert.False(Find<Button>(Users, "m_NewButton").Enabled);

            ClickDialogueButton("m_CancelButton");

            Assert.False(m_Dialogue.Visible);
            // With nothing loaded, nothing has changed, so Cancel closes the dialogue without
            // asking.
            Assert.Null(m_Dialogue.LastMessage);
        }

        [Fact]
        public void SavingIsRefusedWhileATabHasErrors()
        {
            Open();
            AddUser("a b");

            ClickDialogueButton("m_OKButton");

            Assert.Equal("The user account data has errors. The errors must be corrected before saving.", m_Dialogue.LastMessage);
            // The refused OK leaves the dialogue open.
            Assert.True(m_Dialogue.Visible);

            AddGroup("a/b");
            ClickDialogueButton("m_ApplyButton");

            // With a bad group name also entered, the message names both tabs.
            Assert.Equal("The user account data and the user group data have errors. The errors must be corrected before saving.", m_Dialogue.LastMessage);
            // Neither save attempt wrote anything.
            Assert.Equal(File.ReadAllText(SeedPath), File.ReadAllText(StorePath));
        }

        [Fact]
        public void ASuccessfulSaveClearsTheChangeState()
        {
            Open();
            Type(Users, "m_FirstNameTextBox", "Sys");

            // A single field edit marks the row as modified with an asterisk.
            Assert.Equal("*", SelectedRow(Users)["Modified"]);
            Assert.True(Find<Button>("m_ApplyButton").Enabled);

            ClickDialogueButton("m_ApplyButton");

            Assert.Equal("", SelectedRow(Users)["Modified"]);
            Assert.False(Find<Button>("m_ApplyButton").Enabled);
            Assert.False(m_Dialogue.HasChanges);
            Assert.Contains("<FirstName>Sys</FirstName>", File.ReadAllText(StorePath));
        }

        [Fact]
        public void AFailedSaveKeepsTheChangesAndNamesTheDuplicate()
        {
            Open();
            AddUser("bob");

            // Another dialogue saves the same username first.
            IoneUserData store = new IoneUserData();
            System.Data.DataSet userData = store.ReadUserData();
            // The stored name differs from "bob" only in case, yet the save below is still refused
            // as a duplicate.
            userData.Tables[IoneUserData.c_UsersTableName].Rows.Add("other-id", "Bob", "pw", "", "", "", "", "", "1");
            store.SaveUserData(userData.Tables[IoneUserData.c_UsersTableName], userData.Tables[IoneUserData.c_GroupsTableName], userData.Tables[IoneUserData.c_GroupMembersTableName]);

            ClickDialogueButton("m_OKButton");

            // The failed save comes back as a task in the probe, so no message box appears.
            DuplicateUserDataException duplicate = Assert.IsType<DuplicateUserDataException>(m_Dialogue.Probe.FailedTask.ThrownException);
            Assert.Contains(IoneUserData.c_DuplicateUserExceptionMsg, duplicate.Message);
            Assert.Equal("bob", duplicate.UserDataValue);
            Assert.True(m_Dialogue.Visible);
            Assert.True(m_Dialogue.HasChanges);
            // The failed save keeps the row marked as modified, so the changes are not lost.
            Assert.Equal("*", SelectedRow(Users)["Modified"]);
            Assert.Contains("A user account with the username bob already exists.", m_Dialogue.Probe.GetSaveErrorMessage(true, false, "bob"));
        }

        [Fact]
        public void ClosingWithChangesAsksWhetherToDiscardThem()
        {
            Open();
            Type(Users, "m_FirstNameTextBox", "Sys");

            ClickDialogueButton("m_CancelButton");

            // The default No answer keeps the dialogue open.
            Assert.Equal("The user account data has changed.\n\nClick Yes to discard the changes.\nClick No to go back to the User Manager.\n\nDiscard changes?", m_Dialogue.LastMessage);
            Assert.True(m_Dialogue.Visible);

            AddGroup("Ops");
            m_Dialogue.Answer = DialogResult.Yes;
            ClickDialogueButton("m_CancelButton");

            // With changes on both tabs, the question lists both; Yes discards them and closes the
            // dialogue without saving.
            Assert.StartsWith("The user account data has changed.\nThe user group data has changed.\n", m_Dialogue.LastMessage);
            Assert.False(m_Dialogue.Visible);
            Assert.Equal(File.ReadAllText(SeedPath), File.ReadAllText(StorePath));
        }
    }
}
