// Stand-in for the DevExpress SimpleButton: a plain Button that keeps its skin name.
// DevExpress is not served by any package registry here.

using System.Windows.Forms;

using DevExpress.Utils;

namespace DevExpress.XtraEditors
{
    public class SimpleButton : Button
    {
        private readonly LookAndFeelSettings m_LookAndFeel = new LookAndFeelSettings();

        public LookAndFeelSettings LookAndFeel
        {
            get
            {
                return m_LookAndFeel;
            }
        }
    }
}
