using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;

using ValreNex;
using ValreNex.Controls.WinForms.ConfigurationPanels;

namespace ValreNex.Controls.WinForms.UserManager.GroupsPanel
{
    #region DataChangedEventArgs class
    /// <summary> Data changed event args </summary>
    public class GroupDataChangedEventArgs : EditorDataChangedEventArgs
    {
        #region Construction
        /// <summary>
        /// The change type is fixed at construction; ChangeType exposes it read-only, so a handler
        /// cannot alter what other subscribers see.
        /// </summary>
        public GroupDataChangedEventArgs(GroupChangeType type) : base()
        {
            m_ChangeType = type;
        }
        #endregion

        #region Enumerators
        /// <summary>
        /// A user added to or removed from the group, or its name or description changed.
        /// </summary>
        public enum GroupChangeType
        {
            UserAdded,
            UserDeleted,
            Changed,
        }
        #endregion

        #region Public properties
        public GroupChangeType ChangeType
        {
            get
            {
                return m_ChangeType;
            }
        }
        #endregion

        #region Private members
        /// <summary>
        /// Assigned only by the constructor.
        /// </summary>
        private GroupChangeType m_ChangeType;
        #endregion
    }
    #endregion
}
