// Stand-in for the DevExpress grid control: a DataGridView that shows the rows of its DataSource
// through its MainView. DevExpress is not served by any package registry here.

using System.Drawing;
using System.Windows.Forms;

using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    public class GridControl : DataGridView
    {
        private GridView m_MainView;
        private readonly Control m_EmbeddedNavigator = new Control();
        private readonly LookAndFeelSettings m_LookAndFeel = new LookAndFeelSettings();

        public GridControl()
        {
            AutoGenerateColumns = false;
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            AllowUserToResizeRows = false;
            SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            MultiSelect = false;
            BackgroundColor = Color.White;
        }

        public GridView MainView
        {
            get
            {
                return m_MainView;
            }
            set
            {
                m_MainView = value;
                m_MainView.Attach(this);
            }
        }

        /// <summary>
        /// The record navigator is never shown.
        /// </summary>
        public Control EmbeddedNavigator
        {
            get
            {
                return m_EmbeddedNavigator;
            }
        }

        public LookAndFeelSettings LookAndFeel
        {
            get
            {
                return m_LookAndFeel;
            }
        }
    }
}
