// Stand-in for the DevExpress grid column: which field of the bound table is shown, under which
// caption, in which place and how wide. DevExpress is not served by any package registry here.
// Caption, VisibleIndex and Width are properties because ApplyResources sets them from a .resx.

using System.Collections.Generic;

using DevExpress.Utils;

namespace DevExpress.XtraGrid.Columns
{
    public class GridColumn
    {
        private string m_Caption = string.Empty;
        private int m_VisibleIndex = -1;
        private int m_Width = 75;

        public string Name;
        public string FieldName;
        public ColumnFilterMode FilterMode;
        public ColumnSortMode SortMode;
        public readonly AppearanceObject AppearanceCell = new AppearanceObject();

        public string Caption
        {
            get
            {
                return m_Caption;
            }
            set
            {
                m_Caption = value;
            }
        }

        /// <summary>
        /// The place of the column among the shown ones; a column below 0 is hidden.
        /// </summary>
        public int VisibleIndex
        {
            get
            {
                return m_VisibleIndex;
            }
            set
            {
                m_VisibleIndex = value;
            }
        }

        public int Width
        {
            get
            {
                return m_Width;
            }
            set
            {
                m_Width = value;
            }
        }
    }

    public class GridColumnCollection : List<GridColumn>
    {
    }
}
