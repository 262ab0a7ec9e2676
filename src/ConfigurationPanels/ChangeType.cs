namespace ValreNex.Controls.WinForms.ConfigurationPanels
{
    /// <summary>
    /// What a display panel or its host tells its container about the data it shows.
    /// </summary>
    public enum ChangeType
    {
        /// <summary> The content was (re)loaded. </summary>
        None,
        /// <summary> The data differs from what was loaded. </summary>
        Modified,
        /// <summary> The data differs from what was loaded and has a row with an error. </summary>
        Error,
        /// <summary> The data is back to what was loaded. </summary>
        Unchanged,
        /// <summary> The changes were saved. </summary>
        ConfigurationModified,
        /// <summary> Saving the changes failed. </summary>
        ConfigurationModifiedWithError
    }
}
