// Stand-in for the DevExpress grid: GridControl, GridView and GridColumn over a standard DataGridView,
// with the members this project calls; the xlsx export is handed to ClosedXML.
using ClosedXML.Excel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraPrinting;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.Export
{
    public enum ExportType { Default, DataAware, WYSIWYG }
}

namespace DevExpress.XtraPrinting
{
    public enum XlsxExportMode { SingleFile, SingleFilePageByPage, DifferentFiles }

    public class XlsxExportOptionsEx
    {
        public XlsxExportMode ExportMode { get; set; }
        public DevExpress.Export.ExportType ExportType { get; set; }
    }
}

namespace DevExpress.XtraGrid
{
    public class GridControl : Control, ISupportInitialize
    {
        private object _dataSource;

        public GridControl()
        {
            // The grid is always read-only, without add or delete rows. The GridView's
            // OptionsBehavior and OptionsView values are stored but never applied, whereas
            // DevExpress uses them to control editing and the group panel.
            Grid = new DataGridView
            {
                Dock = DockStyle.Fill,
                ReadOnly = true,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                MultiSelect = false,
                RowHeadersVisible = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect
            };
            Grid.CellContentClick += Grid_CellContentClick;
            Controls.Add(Grid);
        }

        internal DataGridView Grid { get; }
        public BaseView MainView { get; set; }
        public List<BaseView> ViewCollection { get; } = new List<BaseView>();
        public List<RepositoryItem> RepositoryItems { get; } = new List<RepositoryItem>();

        public object DataSource
        {
            get => _dataSource;
            set
            {
                _dataSource = value;
                var columns = (MainView as GridView)?.Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex).ToList();
                Grid.AutoGenerateColumns = columns == null || columns.Count == 0;
                Grid.DataSource = null;
                Grid.Columns.Clear();
                foreach (var column in columns ?? new List<GridColumn>())
                {
                    DataGridViewColumn gridColumn = column.ColumnEdit is RepositoryItemButtonEdit
                        ? new DataGridViewButtonColumn { Text = column.Caption, UseColumnTextForButtonValue = true }
                        : new DataGridViewTextBoxColumn { DataPropertyName = column.FieldName };
                    gridColumn.HeaderText = column.Caption;
                    gridColumn.Width = column.Width;
                    gridColumn.Tag = column;
                    Grid.Columns.Add(gridColumn);
                }
                Grid.DataSource = value;
            }
        }

        public void BeginUpdate() => Grid.SuspendLayout();
        public void EndUpdate() => Grid.ResumeLayout();
        public void BeginInit() { }
        public void EndInit() { }

        /// <summary>Writes the shown table as the only sheet of an .xlsx file.</summary>
        public void ExportToXlsx(string filePath, XlsxExportOptionsEx options)
        {
            using var workbook = new XLWorkbook();
            // The options are ignored and the whole bound DataTable is written, whereas DevExpress
            // exports the view as shown, following the export mode and type set in the options.
            workbook.Worksheets.Add(((DataTable)DataSource).Copy());
            workbook.SaveAs(filePath);
        }

        private void Grid_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || !(Grid.Columns[e.ColumnIndex].Tag is GridColumn { ColumnEdit: RepositoryItemButtonEdit button }))
                return;

            Grid.CurrentCell = Grid.Rows[e.RowIndex].Cells[e.ColumnIndex];
            button.PerformClick();
        }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public class BaseView : Component, ISupportInitialize
    {
        public GridControl GridControl { get; set; }
        public string Name { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridOptionsView
    {
        public bool ShowGroupExpandCollapseButtons { get; set; } = true;
        public bool ShowGroupPanel { get; set; } = true;
    }

    public class GridOptionsBehavior
    {
        public DefaultBoolean AllowAddRows { get; set; }
        public DefaultBoolean AllowDeleteRows { get; set; }
        public bool Editable { get; set; } = true;
        public bool ReadOnly { get; set; }
    }

    public class GridView : BaseView
    {
        private DataGridView Grid => GridControl.Grid;

        public List<GridColumn> Columns { get; } = new List<GridColumn>();
        public GridOptionsView OptionsView { get; } = new GridOptionsView();
        public GridOptionsBehavior OptionsBehavior { get; } = new GridOptionsBehavior();
        public int DataRowCount => Grid.Rows.Count;

        public int FocusedRowHandle
        {
            get => Grid.CurrentCellAddress.Y;
            set => Grid.CurrentCell = Grid.Rows[value].Cells.Cast<DataGridViewCell>().First(c => c.Visible);
        }

        public object GetRow(int rowHandle) => rowHandle >= 0 && rowHandle < Grid.Rows.Count ? Grid.Rows[rowHandle].DataBoundItem : null;
        public object GetFocusedRow() => GetRow(FocusedRowHandle);
        public void SelectRow(int rowHandle) => Grid.Rows[rowHandle].Selected = true;
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public class OptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
        public bool ReadOnly { get; set; }
    }

    public class GridColumn : Component
    {
        public string Caption { get; set; }
        public string FieldName { get; set; }
        public string Name { get; set; }
        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
        public RepositoryItem ColumnEdit { get; set; }
        public bool Visible { get; set; }
        public int VisibleIndex { get; set; } = -1;
        public int Width { get; set; } = 75;
    }
}
