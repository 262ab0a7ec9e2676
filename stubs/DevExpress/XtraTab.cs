// Stand-in for the DevExpress tab control and tab page, on the Windows Forms TabControl and TabPage.
// DevExpress is not served by any package registry here.

using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraTab
{
    public class XtraTabControl : TabControl, ISupportInitialize
    {
        public XtraTabPage SelectedTabPage
        {
            get
            {
                return (XtraTabPage)SelectedTab;
            }
            set
            {
                SelectedTab = value;
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class XtraTabPage : TabPage
    {
    }
}
