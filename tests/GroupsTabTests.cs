/*
 * Drives the dialogue's groups tab through adding, editing, deleting and reverting a group and
 * through its group-name checks. Each test checks both what the editor shows and what survives
 * closing with OK and opening again, or what the store file at StorePath holds. The selected row's
 * Modified column is the shared signal: "*" for a pending valid change, "!" while a check fails,
 * and empty after a revert.
 */
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using Xunit;

namespace UserManagerTests
{
    public class GroupsTabTests : DialogueTest
    {
        [Fact]
        public void AddAGroup()
        {
            Open();
            AddGroup("Ops");

            // A newly added group is marked pending before any other field is typed, and the
            // members label already carries its name.
            Assert.Equal("*", SelectedRow(Groups)["Modified"]);
            Assert.Equal("Members of Ops", Find<Label>(Groups, "m_MembersLabel").Text);

            Type(Groups, "m_DescriptionTextBox", "Operations");
            // Membership is set through the member's check box, so the reopen below proves that
            // both the description and the member list were written.
            Member("System Administrator").Checked = true;
            ClickDialogueButton("m_OKButton");
            Open();
            ShowTab(1);
            SelectRow(Groups, "GroupName", "Ops");

            Assert.Equal("Operations", Find<TextBox>(Groups, "m_DescriptionTextBox").Text);
            Assert.True(Member("System Administrator").Checked);
            // The same membership must also appear from the users side, in the users tab's group
            // list.
            Assert.True(Find<ListBox>(Users, "m_GroupMembershipListBox").Items.Contains("Ops"));
        }

        [Fact]
        public void EditAGroup()
        {
            Open();
            ShowTab(1);

            // Before any group is added, the editor is expected to be disabled.
            Assert.False(Find<Control>(Groups, "m_GroupEditor").Enabled);

            AddGroup("Ops");
            // Apply commits Ops, so the description edit below changes a saved row and must mark
            // it "*" again.
            ClickDialogueButton("m_ApplyButton");
            // Adding bob gives the group a check box for him among its possible members.
            AddUser("bob");
            ShowTab(1);
            SelectRow(Groups, "GroupName", "Ops");
            Type(Groups, "m_DescriptionTextBox", "Operations");

            Assert.Equal("*", SelectedRow(Groups)["Modified"]);

            Member("bob").Checked = true;
            ClickDialogueButton("m_OKButton");
            Open();
            ShowTab(1);
            SelectRow(Groups, "GroupName", "Ops");

            Assert.Equal("Operations", Find<TextBox>(Groups, "m_DescriptionTextBox").Text);
            Assert.True(Member("bob").Checked);
        }

        [Fact]
        public void DeleteAGroup()
        {
            Open();
            ShowTab(1);

            // The delete button starts disabled.
            Assert.False(Find<Button>(Groups, "m_DeleteButton").Enabled);

            AddGroup("Ops");
            Member("System Administrator").Checked = true;
            // Apply stores Ops and its membership first, so the delete removes a saved group
            // rather than an unsaved one.
            ClickDialogueButton("m_ApplyButton");
            SelectRow(Groups, "GroupName", "Ops");
            Click(Groups, "m_DeleteButton");

            Assert.Equal(1, Grid(Groups).Rows.Count);

            ClickDialogueButton("m_OKButton");

            // The file is read directly: the group name must be gone and exactly one
            // <GroupMembers> element left, so the membership of Ops went with it.
            string store = File.ReadAllText(StorePath);
            Assert.DoesNotContain("Ops", store);
            Assert.Single(Regex.Matches(store, "<GroupMembers>"));
        }

        [Fact]
        public void RevertTheSelectedGroup()
        {
            Open();
            AddGroup("Ops");
            Member("System Administrator").Checked = true;
            ClickDialogueButton("m_ApplyButton");
            SelectRow(Groups, "GroupName", "Ops");
            // Both a field and a membership change, so Revert has to restore each from the applied
            // state.
            Type(Groups, "m_GroupNameTextBox", "Ops2");
            Member("System Administrator").Checked = false;

            Assert.True(Find<Button>(Groups, "m_RevertButton").Enabled);

            Click(Groups, "m_RevertButton");

            Assert.Equal("Ops", Find<TextBox>(Groups, "m_GroupNameTextBox").Text);
            Assert.True(Member("System Administrator").Checked);
            Assert.Equal("", SelectedRow(Groups)["Modified"]);
            // Apply turning disabled shows that no change is pending anywhere in the dialogue
            // after the revert.
            Assert.False(Find<Button>("m_ApplyButton").Enabled);
        }

        [Fact]
        public void EachCheckShowsItsMessageAndMarksTheRowUntilMended()
        {
            Open();
            // A slash fails the character check at once and marks the row "!" instead of "*".
            AddGroup("a/b");

            Assert.Equal("Group names may not contain these characters: \\ / : * ? \" < > |", FieldError(Groups, "m_GroupNameTextBox"));
            Assert.Equal("!", SelectedRow(Groups)["Modified"]);

            Type(Groups, "m_GroupNameTextBox", "");

            Assert.Equal("Please enter a group name.", FieldError(Groups, "m_GroupNameTextBox"));

            // GLOBAL differs from the seeded Global group only in case and is still refused as a
            // duplicate.
            Type(Groups, "m_GroupNameTextBox", "GLOBAL");

            Assert.Equal("A user group with this name already exists.", FieldError(Groups, "m_GroupNameTextBox"));

            // Unlike usernames, group names may contain a space; once the name is mended the error
            // clears and the row returns to "*".
            Type(Groups, "m_GroupNameTextBox", "Ops team");

            Assert.Equal("", FieldError(Groups, "m_GroupNameTextBox"));
            Assert.Equal("*", SelectedRow(Groups)["Modified"]);
        }
    }
}
