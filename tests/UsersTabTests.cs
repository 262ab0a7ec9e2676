/*
 * Drives the dialogue's users tab through adding, editing, deleting and reverting accounts, and
 * through every field check on a new account. The tests act through Click, Type, SelectRow and
 * ClickDialogueButton, and check what was kept by closing with OK and opening again. The selected
 * row's Modified column carries the state: "*" for a pending valid edit, "!" while any check
 * fails, and empty after a revert.
 */
using System.Data;
using System.Windows.Forms;

using Xunit;

namespace UserManagerTests
{
    public class UsersTabTests : DialogueTest
    {
        [Fact]
        public void AddUserAccount()
        {
            Open();
            // New adds a row in the Added state before any field is typed, defaults it to the User
            // access level and titles the editor for a new user.
            Click(Users, "m_NewButton");

            DataRow row = SelectedRow(Users);
            Assert.Equal(DataRowState.Added, row.RowState);
            Assert.Equal("*", row["Modified"]);
            Assert.Equal("User", row["AccessLevel"]);
            Assert.Equal("New user", Find<Control>(Users, "m_UserEditor").Controls[0].Text);

            AddUser("bob");

            // The grid's username cell follows the typed name before anything is applied.
            Assert.Equal("bob", Grid(Users).SelectedRows[0].Cells["m_UsernameGridColumn"].Value);

            ClickDialogueButton("m_OKButton");

            // OK closes the dialogue; the reopen that follows reads bob back from the store.
            Assert.False(m_Dialogue.Visible);

            Open();
            SelectRow(Users, "Username", "bob");

            Assert.Equal("Edit user account for bob", Find<Control>(Users, "m_UserEditor").Controls[0].Text);
            // User is stored as access level id "1", the same value the store tests give a User
            // row.
            Assert.Equal("1", SelectedRow(Users)["AccessLevelId"]);
        }

        [Fact]
        public void EditUserAccount()
        {
            Open();

            // On open the seeded admin's access level box is disabled and Global is the first
            // entry in its group list.
            Assert.False(Find<ComboBox>(Users, "m_AccessLevelComboBox").Enabled);
            Assert.Equal("Global", Find<ListBox>(Users, "m_GroupMembershipListBox").Items[0]);

            AddUser("bob");
            ClickDialogueButton("m_ApplyButton");
            SelectRow(Users, "Username", "bob");

            // A new user has no groups, which the list shows as a placeholder item rather than
            // leaving it empty.
            Assert.Equal("Not a member of any group", Find<ListBox>(Users, "m_GroupMembershipListBox").Items[0]);

            // Index 1 is Supervisor, as the grid cell then shows, and the row is marked at once.
            Find<ComboBox>(Users, "m_AccessLevelComboBox").SelectedIndex = 1;

            Assert.Equal("*", SelectedRow(Users)["Modified"]);
            Assert.Equal("Supervisor", Grid(Users).SelectedRows[0].Cells["m_AccessLevelGridColumn"].Value);

            ClickDialogueButton("m_OKButton");
            Open();
            SelectRow(Users, "Username", "bob");

            Assert.Equal("Supervisor", Find<ComboBox>(Users, "m_AccessLevelComboBox").Text);
        }

        [Fact]
        public void DeleteUserAccounts()
        {
            Open();

            Assert.False(Find<Button>(Users, "m_DeleteButton").Enabled);

            AddUser("bob");
            ClickDialogueButton("m_ApplyButton");
            SelectRow(Users, "Username", "bob");
            Click(Users, "m_DeleteButton");

            // After bob is deleted only the seeded admin remains, both in the grid now and after
            // reopening.
            Assert.Equal(1, Grid(Users).Rows.Count);

            ClickDialogueButton("m_OKButton");
            Open();

            Assert.Equal(1, Grid(Users).Rows.Count);
        }

        [Fact]
        public void RevertTheSelectedUser()
        {
            Open();
            // Editing the first name of the row selected on open, whose stored value is System,
            // enables Revert.
            Type(Users, "m_FirstNameTextBox", "Sys");

            Assert.True(Find<Button>(Users, "m_RevertButton").Enabled);

            Click(Users, "m_RevertButton");

            Assert.Equal("System", Find<TextBox>(Users, "m_FirstNameTextBox").Text);
            Assert.Equal("", SelectedRow(Users)["Modified"]);
            // Revert restores the stored value, clears the marker and disables both Revert and the
            // dialogue's Apply.
            Assert.False(Find<Button>(Users, "m_RevertButton").Enabled);
            Assert.False(Find<Button>("m_ApplyButton").Enabled);
        }

        [Fact]
        public void EachCheckShowsItsMessageAndMarksTheRowUntilMended()
        {
            string invalidCharacters = "Usernames may not contain these characters: (space) \\ / : * ? \" < > |";
            string invalidEmail = "This is not a valid e-mail address.";
            // Each entry is a field name, the text to type and the expected error, with an empty
            // message meaning the value is accepted. The order matters: the entries run against
            // one new account, and each field is left valid before the next is tried. The
            // re-entered password matches only because "pw" was typed into the password box
            // earlier, and the mobile e-mail may be left empty.
            string[][] checks =
            {
                new string[] { "m_UsernameTextBox", "a b", invalidCharacters },
                new string[] { "m_UsernameTextBox", "a|b", invalidCharacters },
                new string[] { "m_UsernameTextBox", "", "Please enter a username." },
                new string[] { "m_UsernameTextBox", "ADMIN", "A user account with this username already exists." },
                new string[] { "m_UsernameTextBox", "bob", "" },
                new string[] { "m_PasswordTextBox", "p w", "Passwords may not contain spaces." },
                new string[] { "m_PasswordTextBox", "", "Please enter a password." },
                new string[] { "m_PasswordTextBox", "pw", "" },
                new string[] { "m_ReenterPasswordTextBox", "px", "The passwords do not match." },
                new string[] { "m_ReenterPasswordTextBox", "", "Please re-enter the password." },
                new string[] { "m_ReenterPasswordTextBox", "pw", "" },
                new string[] { "m_BusinessEmailTextBox", "bob@example", invalidEmail },
                new string[] { "m_BusinessEmailTextBox", "bob@example.com", "" },
                new string[] { "m_MobileEmailTextBox", "bob", invalidEmail },
                new string[] { "m_MobileEmailTextBox", "", "" },
            };

            Open();
            Click(Users, "m_NewButton");

            foreach (string[] check in checks)
            {
                Type(Users, check[0], check[1]);

                Assert.Equal(check[2], FieldError(Users, check[0]));
                // Only failing entries assert "!"; accepting entries check only that their own
                // error message is empty.
                if (check[2] != "")
                {
                    Assert.Equal("!", SelectedRow(Users)["Modified"]);
                }
            }

            // With every field valid after the last entry, the row is back to "*".
            Assert.Equal("*", SelectedRow(Users)["Modified"]);
        }
    }
}
