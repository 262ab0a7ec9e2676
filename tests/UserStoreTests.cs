/*
 * Works on the display manager's tables directly, without the dialogue's controls. Rows are added
 * to the users and groups display tables, memberships are changed through AddUserToGroup and
 * RemoveUserFromGroup, and SaveChanges writes everything to the store file. Load both starts each
 * test and proves what was kept, because it rebuilds the tables from the store. The tests check a
 * save-and-load round trip, refusal of duplicate names that leaves the file untouched, and
 * reverting one group's membership.
 */
using System;
using System.Data;
using System.IO;

using ValreNex.Classification.UILogic;
using ValreNex.Security.UserManager.Data;
using Xunit;

namespace UserManagerTests
{
    public class UserStoreTests : DialogueTest
    {
        /// <summary>
        /// Uninitialize comes before GetInstance, so the instance returned is rebuilt by
        /// InitDisplayTables; a second Load therefore shows only what SaveChanges wrote.
        /// </summary>
        private static UserManagerDisplayManager Load()
        {
            UserManagerDisplayManager.GetInstance().Uninitialize();
            UserManagerDisplayManager displayManager = UserManagerDisplayManager.GetInstance();
            displayManager.InitDisplayTables();

            return displayManager;
        }

        [Fact]
        public void WhatASaveWritesIsWhatTheNextLoadShows()
        {
            UserManagerDisplayManager displayManager = Load();
            // The values are given by position in the users table's column order, so a change to
            // that schema breaks this line.
            displayManager.UsersDisplayTable.Rows.Add("bob-id", "bob", "pw", "", "", "", "", "", "1", "*", "pw", "User");
            displayManager.GroupsDisplayTable.Rows.Add("ops-id", "Ops", "Operations", "*");
            displayManager.AddUserToGroup("ops-id", "bob-id");
            // With the seeded admin deleted, bob is the only user after reloading, which is why
            // Rows[0] is bob and the count is 1.
            displayManager.UsersDisplayTable.Rows.Find(TestDialogue.AdminId).Delete();

            displayManager.SaveChanges();
            displayManager = Load();

            Assert.Equal("bob", displayManager.UsersDisplayTable.Rows[0]["Username"]);
            Assert.Equal("User", displayManager.UsersDisplayTable.Rows[0]["AccessLevel"]);
            Assert.Equal(1, displayManager.UsersDisplayTable.Rows.Count);
            Assert.Equal("bob", displayManager.GetUsersForGroup("ops-id").Rows[0]["Username"]);
            Assert.Equal("Ops", displayManager.GetGroupsForUser("bob-id").Rows[0]["GroupName"]);
            Assert.DoesNotContain(TestDialogue.AdminId, File.ReadAllText(StorePath));
        }

        [Fact]
        public void ANameThatAnotherIdHoldsIsRefusedAndNothingIsWritten()
        {
            UserManagerDisplayManager displayManager = Load();
            displayManager.UsersDisplayTable.Rows.Add("bob-id", "ADMIN", "pw", "", "", "", "", "", "1", "*", "pw", "User");

            // ADMIN under a new id clashes with the seeded admin's name, so the save throws and
            // the exception names the clashing value.
            DuplicateUserDataException userError = Assert.Throws<DuplicateUserDataException>(new Action(displayManager.SaveChanges));

            Assert.Contains(IoneUserData.c_DuplicateUserExceptionMsg, userError.Message);
            Assert.Equal("ADMIN", userError.UserDataValue);
            // The refused row stays Added in memory, so the edit is kept and can be corrected and
            // saved again.
            Assert.Equal(DataRowState.Added, displayManager.UsersDisplayTable.Rows.Find("bob-id").RowState);

            // Reloading drops the refused user before the group case is tried.
            displayManager = Load();
            // "global" differs from the seeded group name only in case; it must raise the group
            // message and not the user one.
            displayManager.GroupsDisplayTable.Rows.Add("ops-id", "global", "", "*");

            DuplicateUserDataException groupError = Assert.Throws<DuplicateUserDataException>(new Action(displayManager.SaveChanges));

            Assert.Contains(IoneUserData.c_DuplicateGroupExceptionMsg, groupError.Message);
            Assert.DoesNotContain(IoneUserData.c_DuplicateUserExceptionMsg, groupError.Message);
            Assert.Equal("global", groupError.UserDataValue);
            // The file still equals the seed file, so neither refused save wrote anything.
            Assert.Equal(File.ReadAllText(SeedPath), File.ReadAllText(StorePath));
        }

        [Fact]
        public void RevertingOneGroupsMembershipLeavesTheOthers()
        {
            UserManagerDisplayManager displayManager = Load();
            displayManager.GroupsDisplayTable.Rows.Add("ops-id", "Ops", "", "*");
            displayManager.AddUserToGroup("ops-id", TestDialogue.AdminId);
            // Two groups now have pending membership changes: the admin is added to Ops and
            // removed from Global.
            displayManager.RemoveUserFromGroup(GlobalGroupId, TestDialogue.AdminId);

            // Reverting Global alone restores its one member and leaves the Ops addition pending.
            displayManager.RevertGroupMembershipChanges(GlobalGroupId);

            Assert.Equal(1, displayManager.GetUsersForGroup(GlobalGroupId).Rows.Count);
            Assert.Equal(1, displayManager.GetUsersForGroup("ops-id").Rows.Count);

            // Reverting Ops then undoes the addition, leaving the admin in exactly one group.
            displayManager.RevertGroupMembershipChanges("ops-id");

            Assert.Equal(0, displayManager.GetUsersForGroup("ops-id").Rows.Count);
            Assert.Equal(1, displayManager.GetGroupsForUser(TestDialogue.AdminId).Rows.Count);
        }
    }
}
