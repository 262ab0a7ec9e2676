using System;

namespace ValreNex.Controls.WinForms.ConfigurationPanels
{
    /// <summary> Raised by an editor after each edit the operator makes. </summary>
    public class EditorDataChangedEventArgs : EventArgs
    {
        public EditorDataChangedEventArgs() : base()
        {
        }
    }
}
