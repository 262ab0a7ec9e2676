// Stand-in for the DevExpress grid view's option groups; the grid view stand-in applies them to
// its grid. DevExpress is not served by any package registry here.

namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridOptionsBehavior
    {
        public bool Editable = true;
    }

    public class GridOptionsCustomization
    {
        public bool AllowGroup = true;
    }

    public class GridOptionsNavigation
    {
        public bool AutoFocusNewRow;
    }

    public class GridOptionsSelection
    {
        public bool EnableAppearanceFocusedCell = true;
    }

    public class GridOptionsView
    {
        public bool EnableAppearanceEvenRow;
        public bool EnableAppearanceOddRow;
        public bool ShowGroupPanel = true;
        public bool ShowIndicator = true;
    }
}
