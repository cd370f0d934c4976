/*
 * Displays each table of a DataSet in one read-only grid, with a combo box to pick the result set
 * and a button to export the grid to Excel. The Load handler adds one combo entry per table, and
 * OnLoad then selects the first, so the grid starts on table 0. Every switch of table goes through
 * SetDataSourceForTable.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraPrinting;
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Lorvomex.Reports.SqlQueryEditor.UI
{
  public partial class ReportFrm : XtraForm
  {
    internal SaveFileDialog SaveFileDialog1;
    private DataSet dataSet;
    private string reportName;

    public ReportFrm(DataSet dataSet,string reportName)
    {
      InitializeComponent();
      this.dataSet = dataSet;
      this.reportName = reportName;
      this.Text = reportName;
      this.MinimumSize = new Size(350, 150);
    }

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);
      // Load has added the entries by now; selecting the first raises SelectedIndexChanged, which
      // shows the first result set. SetDataSourceForTable ignores an index out of range.
      cmbResultSet.SelectedIndex = 0;
      // Only a second editor button, if present, is removed; the designer's combo button at index
      // 0 stays.
      if (cmbResultSet.Properties.Buttons.Count > 1)
      {
        cmbResultSet.Properties.Buttons.RemoveAt(1);
      }
    }

    private void ReportFrm_Load(object sender, EventArgs e)
    {
      // Three tables, for example, give the entries "Wynik 1" to "Wynik 3", whose positions match
      // the table indexes.
      for (int i = 0; i < dataSet.Tables.Count; i++)
      {
        cmbResultSet.Properties.Items.Add($"Wynik {i + 1}");
      }
      SetDataSourceForTable(0);
    }

    private void cmbResultSet_SelectedIndexChanged(object sender, EventArgs e)
    {
      int selectedTableIndex = cmbResultSet.SelectedIndex;
      SetDataSourceForTable(selectedTableIndex);
    }

    private void SetDataSourceForTable(int tableIndex)
    {
      if (tableIndex >= 0 && tableIndex < dataSet.Tables.Count)
      {
        gcReport.DataSource = dataSet.Tables[tableIndex];
      }
    }

    private void btnExportXls_Click(object sender, EventArgs e)
    {
      // The dialog is created on the first export and reused, so its settings are reapplied below
      // each time.
      if (SaveFileDialog1 == null)
      {
        SaveFileDialog1 = new SaveFileDialog();
      }

      SaveFileDialog1.OverwritePrompt = true;
      SaveFileDialog1.FileName = reportName;
      SaveFileDialog1.DefaultExt = "xlsx";
      SaveFileDialog1.Filter = "Pliki excela (*.xlsx)|*.xlsx|Wszystkie pliki (*.*)|*.*";
      SaveFileDialog1.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);


      if (SaveFileDialog1.ShowDialog() == DialogResult.OK)
      {
        XlsxExportOptionsEx options = new XlsxExportOptionsEx();
        options.ExportMode = XlsxExportMode.SingleFile;
        // WYSIWYG export writes the grid as displayed into a single .xlsx file.
        options.ExportType = DevExpress.Export.ExportType.WYSIWYG;
        gcReport.ExportToXlsx(SaveFileDialog1.FileName, options);
      }

    }
  }
}
