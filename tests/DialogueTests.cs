using System.Xml;
using System.IO;
using System.Windows.Forms;

using Xunit;

namespace UserManagerTests
{
    public class DialogueTests : DialogueTest
    {
        [Fact]
        public void OpensWithTheStoredUsersAndGroupsSelected()
        {
            Open();

            Assert.Equal("admin", SelectedRow("m_UsersDisplayPanel")["Username"]);
            Assert.Equal("Administrator", Grid("m_UsersDisplayPanel").Rows[0].Cells["m_AccessLevelGridColumn"].Value);
            Assert.Equal("admin", Find<TextBox>("m_UsersDisplayPanel", "m_UsernameTextBox").Text);
            Assert.Equal("Global", SelectedRow("m_GroupsDisplayPanel")["GroupName"]);
            Assert.Equal("Global", Find<TextBox>("m_GroupsDisplayPanel", "m_GroupNameTextBox").Text);
            Assert.False(Find<Button>("m_ApplyButton").Enabled);
        }

        [Fact]
        public void AStoreThatCannotBeReadFailsTheLoadAndLeavesTheDialogueUsable()
        {
            File.WriteAllText(StorePath, "not a user store");

            Open();

            Assert.IsType<XmlException>(m_Dialogue.Probe.FailedTask.ThrownException);
            Assert.Equal(0, Grid("m_UsersDisplayPanel").Rows.Count);
            Assert.False(Find<Button>("m_UsersDisplayPanel", "m_NewButton").Enabled);

            Find<Button>("m_CancelButton").PerformClick();

            Assert.False(m_Dialogue.Visible);
            Assert.Null(m_Dialogue.LastMessage);
        }
    }
}
