using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace ValreNex.Controls.WinForms.UserManager
{

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [DebuggerNonUserCodeAttribute()]
    [CompilerGeneratedAttribute()]
    internal class UserManagerResources
    {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal UserManagerResources()
        {
        }

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ValreNex.Controls.WinForms.UserManager.UserManagerResources", typeof(UserManagerResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static string ClickNoToCancel
        {
            get
            {
                return ResourceManager.GetString("ClickNoToCancel", resourceCulture);
            }
        }

        internal static string ClickYesToDiscardChanges
        {
            get
            {
                return ResourceManager.GetString("ClickYesToDiscardChanges", resourceCulture);
            }
        }

        internal static string ContactAdministratorIfProblemContinues
        {
            get
            {
                return ResourceManager.GetString("ContactAdministratorIfProblemContinues", resourceCulture);
            }
        }

        internal static string DiscardChanges
        {
            get
            {
                return ResourceManager.GetString("DiscardChanges", resourceCulture);
            }
        }

        internal static string EditAccesslevelForSelectedUsers
        {
            get
            {
                return ResourceManager.GetString("EditAccesslevelForSelectedUsers", resourceCulture);
            }
        }

        internal static string EditUserAccountFor
        {
            get
            {
                return ResourceManager.GetString("EditUserAccountFor", resourceCulture);
            }
        }

        internal static string EditUserGroup
        {
            get
            {
                return ResourceManager.GetString("EditUserGroup", resourceCulture);
            }
        }

        internal static string EmailAddressInvalid
        {
            get
            {
                return ResourceManager.GetString("EmailAddressInvalid", resourceCulture);
            }
        }

        internal static string ErrorIndicator
        {
            get
            {
                return ResourceManager.GetString("ErrorIndicator", resourceCulture);
            }
        }

        internal static string ErrorLoadingUserData
        {
            get
            {
                return ResourceManager.GetString("ErrorLoadingUserData", resourceCulture);
            }
        }

        internal static string ErrorSavingUserData
        {
            get
            {
                return ResourceManager.GetString("ErrorSavingUserData", resourceCulture);
            }
        }

        internal static string ErrorsMustBeCorrectedBeforeSaving
        {
            get
            {
                return ResourceManager.GetString("ErrorsMustBeCorrectedBeforeSaving", resourceCulture);
            }
        }

        internal static string GroupDataHasErrors
        {
            get
            {
                return ResourceManager.GetString("GroupDataHasErrors", resourceCulture);
            }
        }

        internal static string GroupHasNoMembers
        {
            get
            {
                return ResourceManager.GetString("GroupHasNoMembers", resourceCulture);
            }
        }

        internal static string GroupNameExists
        {
            get
            {
                return ResourceManager.GetString("GroupNameExists", resourceCulture);
            }
        }

        internal static string GroupnamesMayNotContainCharacters
        {
            get
            {
                return ResourceManager.GetString("GroupnamesMayNotContainCharacters", resourceCulture);
            }
        }

        internal static string GroupsDataHasChanged
        {
            get
            {
                return ResourceManager.GetString("GroupsDataHasChanged", resourceCulture);
            }
        }

        internal static string MembersOf
        {
            get
            {
                return ResourceManager.GetString("MembersOf", resourceCulture);
            }
        }

        internal static string ModifiedIndicator
        {
            get
            {
                return ResourceManager.GetString("ModifiedIndicator", resourceCulture);
            }
        }

        internal static string NewUser
        {
            get
            {
                return ResourceManager.GetString("NewUser", resourceCulture);
            }
        }

        internal static string NoNameAvailable
        {
            get
            {
                return ResourceManager.GetString("NoNameAvailable", resourceCulture);
            }
        }

        internal static string PasswordMismatch
        {
            get
            {
                return ResourceManager.GetString("PasswordMismatch", resourceCulture);
            }
        }

        internal static string PasswordsMayNotContainSpaces
        {
            get
            {
                return ResourceManager.GetString("PasswordsMayNotContainSpaces", resourceCulture);
            }
        }

        internal static string PleaseDeleteUserAccountOrRename
        {
            get
            {
                return ResourceManager.GetString("PleaseDeleteUserAccountOrRename", resourceCulture);
            }
        }

        internal static string PleaseDeleteUserGroupOrRename
        {
            get
            {
                return ResourceManager.GetString("PleaseDeleteUserGroupOrRename", resourceCulture);
            }
        }

        internal static string PleaseEnterAGroupName
        {
            get
            {
                return ResourceManager.GetString("PleaseEnterAGroupName", resourceCulture);
            }
        }

        internal static string PleaseEnterAPassword
        {
            get
            {
                return ResourceManager.GetString("PleaseEnterAPassword", resourceCulture);
            }
        }

        internal static string PleaseEnterAUsername
        {
            get
            {
                return ResourceManager.GetString("PleaseEnterAUsername", resourceCulture);
            }
        }

        internal static string PleaseReenterThePassword
        {
            get
            {
                return ResourceManager.GetString("PleaseReenterThePassword", resourceCulture);
            }
        }

        internal static string SeeSystemLogForMoreInformation
        {
            get
            {
                return ResourceManager.GetString("SeeSystemLogForMoreInformation", resourceCulture);
            }
        }

        internal static string Space
        {
            get
            {
                return ResourceManager.GetString("Space", resourceCulture);
            }
        }

        internal static string UnableToRetrieveUserDataFromDatabase
        {
            get
            {
                return ResourceManager.GetString("UnableToRetrieveUserDataFromDatabase", resourceCulture);
            }
        }

        internal static string UnableToSaveChangesToDatabase
        {
            get
            {
                return ResourceManager.GetString("UnableToSaveChangesToDatabase", resourceCulture);
            }
        }

        internal static string UnknownErrorOccurred
        {
            get
            {
                return ResourceManager.GetString("UnknownErrorOccurred", resourceCulture);
            }
        }

        internal static string UserAccountExists
        {
            get
            {
                return ResourceManager.GetString("UserAccountExists", resourceCulture);
            }
        }

        internal static string UserAndGroupDataHaveErrors
        {
            get
            {
                return ResourceManager.GetString("UserAndGroupDataHaveErrors", resourceCulture);
            }
        }

        internal static string UserDataHaschanged
        {
            get
            {
                return ResourceManager.GetString("UserDataHaschanged", resourceCulture);
            }
        }

        internal static string UserDataHasErrors
        {
            get
            {
                return ResourceManager.GetString("UserDataHasErrors", resourceCulture);
            }
        }

        internal static string UserFullName
        {
            get
            {
                return ResourceManager.GetString("UserFullName", resourceCulture);
            }
        }

        internal static string UserGroupExists
        {
            get
            {
                return ResourceManager.GetString("UserGroupExists", resourceCulture);
            }
        }

        internal static string UsernameDelimiter
        {
            get
            {
                return ResourceManager.GetString("UsernameDelimiter", resourceCulture);
            }
        }

        internal static string UsernameExists
        {
            get
            {
                return ResourceManager.GetString("UsernameExists", resourceCulture);
            }
        }

        internal static string UsernamesMayNotContainCharacters
        {
            get
            {
                return ResourceManager.GetString("UsernamesMayNotContainCharacters", resourceCulture);
            }
        }

        internal static string UserNotAMemberOfAnyGroup
        {
            get
            {
                return ResourceManager.GetString("UserNotAMemberOfAnyGroup", resourceCulture);
            }
        }
    }

}
