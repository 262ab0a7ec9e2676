using System;
using System.Windows.Forms;

using ValreNex.Classification.UILogic;

namespace ValreNex.Controls.WinForms.ConfigurationPanels
{
    /// <summary>
    /// The content of a configuration dialogue: loads and saves its data and passes the changes
    /// of its panels on to the dialogue.
    /// </summary>
    public abstract class DisplayPanelHost : UserControl
    {
        #region Events

        public event DisplayDataChanged DisplayDataChanged;

        #endregion

        #region Public Methods

        /// <summary>
        /// Loads the data and hands the finished load to RetrieveDataComplete.
        /// </summary>
        public void Init()
        {
            TaskBase task = new TaskBase(new TaskBase.TaskMethod(RetrieveData));
            task.Run();

            RetrieveDataComplete(task, EventArgs.Empty);
        }

        /// <summary>
        /// Saves the data and hands the finished save to SaveDataComplete.
        /// </summary>
        public void Save()
        {
            TaskBase task = new TaskBase(new TaskBase.TaskMethod(SaveData));
            task.Run();

            SaveDataComplete(task, EventArgs.Empty);
        }

        public abstract void Uninitialize();

        #endregion

        #region Protected Methods

        protected abstract void RetrieveData();

        protected abstract void RetrieveDataComplete(TaskBase task, EventArgs e);

        protected abstract void SaveData();

        protected abstract void SaveDataComplete(TaskBase task, EventArgs e);

        protected void HandleDisplayDataChangedEvent(DisplayDataChangedEventArgs args)
        {
            if (DisplayDataChanged != null)
            {
                DisplayDataChanged(args);
            }
        }

        #endregion
    }
}
