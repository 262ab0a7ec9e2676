// Stand-in for the DevExpress enumerations that the User Manager's designer code sets.
// DevExpress is not served by any package registry here; only the members that are called exist.

namespace DevExpress.XtraEditors.Controls
{
    public enum BorderStyles
    {
        Default,
        Simple
    }
}

namespace DevExpress.XtraGrid
{
    public enum ColumnFilterMode
    {
        Value,
        DisplayText
    }

    public enum ColumnSortMode
    {
        Default,
        DisplayText
    }
}

namespace DevExpress.Utils
{
    public enum HorzAlignment
    {
        Near,
        Center,
        Far
    }

    public enum VertAlignment
    {
        Top,
        Center,
        Bottom
    }
}
