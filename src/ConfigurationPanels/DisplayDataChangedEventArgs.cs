/*
 * Carries one change report from a display panel or its host to the dialogue. It holds a
 * ChangeType fixed when it is built and a ComponentId that panels set to their own id before
 * raising it.
 */
using System;

namespace ValreNex.Controls.WinForms.ConfigurationPanels
{
    public delegate void DisplayDataChanged(DisplayDataChangedEventArgs args);

    public class DisplayDataChangedEventArgs : EventArgs
    {
        #region Construction
        public DisplayDataChangedEventArgs(ChangeType changeType) : base()
        {
            m_ChangeType = changeType;
        }
        #endregion

        #region Public properties
        public ChangeType ChangeType
        {
            get
            {
                return m_ChangeType;
            }
        }

        /// <summary>
        /// The panel that raised the change; empty when the host raised it.
        /// </summary>
        public string ComponentId
        {
            get
            {
                return m_ComponentId;
            }
            set
            {
                m_ComponentId = value;
            }
        }
        #endregion

        #region Private members
        private ChangeType m_ChangeType;
        /// <summary>
        /// It starts empty, so args built without setting it read as raised by the host.
        /// </summary>
        private string m_ComponentId = string.Empty;
        #endregion
    }
}
