// Stand-in for the DevExpress grid view: shows its columns in its grid control, in the order of
// their VisibleIndex, with their captions, widths and cell appearance, selects whole rows and
// reports selection changes. Deleted rows leave the grid with the table's default view.
// DevExpress is not served by any package registry here; only the members that are called exist.

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridView : Component, ISupportInitialize
    {
        private GridControl m_GridControl;
        private readonly GridColumnCollection m_Columns = new GridColumnCollection();

        public int BestFitMaxRowCount;
        public BorderStyles BorderStyle;
        public readonly GridOptionsBehavior OptionsBehavior = new GridOptionsBehavior();
        public readonly GridOptionsCustomization OptionsCustomization = new GridOptionsCustomization();
        public readonly GridOptionsNavigation OptionsNavigation = new GridOptionsNavigation();
        public readonly GridOptionsSelection OptionsSelection = new GridOptionsSelection();
        public readonly GridOptionsView OptionsView = new GridOptionsView();

        public event EventHandler SelectionChanged;

        public GridColumnCollection Columns
        {
            get
            {
                return m_Columns;
            }
        }

        public int RowCount
        {
            get
            {
                return m_GridControl.Rows.Count;
            }
        }

        public DataRow[] GetSelectedDataRows()
        {
            List<DataRow> rows = new List<DataRow>();

            foreach (DataGridViewRow row in m_GridControl.SelectedRows)
            {
                DataRowView view = row.DataBoundItem as DataRowView;

                if (view != null)
                {
                    rows.Add(view.Row);
                }
            }

            return rows.ToArray();
        }

        /// <summary>
        /// The index of the grid row that shows the data row, or -1.
        /// </summary>
        public int GetRowHandle(DataRow dataRow)
        {
            foreach (DataGridViewRow row in m_GridControl.Rows)
            {
                DataRowView view = row.DataBoundItem as DataRowView;

                if (view != null && view.Row == dataRow)
                {
                    return row.Index;
                }
            }

            return -1;
        }

        /// <summary>
        /// Selects and focuses the one row; a handle outside the rows clears the selection.
        /// </summary>
        public void SelectRow(int rowHandle)
        {
            m_GridControl.ClearSelection();

            if (rowHandle >= 0 && rowHandle < RowCount && m_GridControl.Columns.Count > 0)
            {
                m_GridControl.CurrentCell = m_GridControl.Rows[rowHandle].Cells[0];
                m_GridControl.Rows[rowHandle].Selected = true;
            }
        }

        /// <summary>
        /// Widens each column that its header or cells do not fit into.
        /// </summary>
        public void BestFitColumns()
        {
            foreach (DataGridViewColumn column in m_GridControl.Columns)
            {
                int width = column.GetPreferredWidth(DataGridViewAutoSizeColumnMode.AllCells, true);

                if (width > column.Width)
                {
                    column.Width = width;
                }
            }
        }

        /// <summary>
        /// The grid has no grouping; only the options say so.
        /// </summary>
        public void DisableGrouping()
        {
            OptionsCustomization.AllowGroup = false;
            OptionsView.ShowGroupPanel = false;
        }

        public void ForceRedraw()
        {
            m_GridControl.Invalidate();
        }

        /// <summary>
        /// Applies the options and the columns to the grid control.
        /// </summary>
        public void UpdateLookAndFeel()
        {
            DataGridView grid = m_GridControl;

            grid.ReadOnly = !OptionsBehavior.Editable;
            grid.RowHeadersVisible = OptionsView.ShowIndicator;
            grid.BorderStyle = (BorderStyle == BorderStyles.Simple) ? System.Windows.Forms.BorderStyle.FixedSingle : System.Windows.Forms.BorderStyle.Fixed3D;

            if (OptionsView.EnableAppearanceEvenRow || OptionsView.EnableAppearanceOddRow)
            {
                grid.AlternatingRowsDefaultCellStyle.BackColor = Color.AliceBlue;
            }

            List<GridColumn> shownColumns = new List<GridColumn>();

            foreach (GridColumn column in m_Columns)
            {
                if (column.VisibleIndex >= 0)
                {
                    shownColumns.Add(column);
                }
            }

            shownColumns.Sort(CompareVisibleIndex);

            grid.Columns.Clear();

            foreach (GridColumn column in shownColumns)
            {
                DataGridViewTextBoxColumn gridColumn = new DataGridViewTextBoxColumn();
                gridColumn.Name = column.Name;
                gridColumn.DataPropertyName = column.FieldName;
                gridColumn.HeaderText = column.Caption;
                gridColumn.Width = column.Width;
                // Sorting would move an edited row away from the selection, which stays in place.
                gridColumn.SortMode = DataGridViewColumnSortMode.NotSortable;

                DevExpress.Utils.AppearanceObject appearance = column.AppearanceCell;

                if (appearance.Options.UseFont)
                {
                    gridColumn.DefaultCellStyle.Font = appearance.Font;
                }

                if (appearance.Options.UseForeColor)
                {
                    gridColumn.DefaultCellStyle.ForeColor = appearance.ForeColor;
                    gridColumn.DefaultCellStyle.SelectionForeColor = appearance.ForeColor;
                }

                if (appearance.Options.UseTextOptions)
                {
                    // TopLeft is 1, and each step right doubles it, each step down multiplies it by 16.
                    int alignment = 1 << ((int)appearance.TextOptions.HAlignment + 4 * (int)appearance.TextOptions.VAlignment);
                    gridColumn.DefaultCellStyle.Alignment = (DataGridViewContentAlignment)alignment;
                }

                grid.Columns.Add(gridColumn);
            }
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
            UpdateLookAndFeel();
        }

        internal void Attach(GridControl gridControl)
        {
            m_GridControl = gridControl;
            m_GridControl.SelectionChanged += new EventHandler(GridControl_SelectionChanged);
        }

        private void GridControl_SelectionChanged(object sender, EventArgs e)
        {
            if (SelectionChanged != null)
            {
                SelectionChanged(this, e);
            }
        }

        private static int CompareVisibleIndex(GridColumn first, GridColumn second)
        {
            return first.VisibleIndex.CompareTo(second.VisibleIndex);
        }
    }
}
