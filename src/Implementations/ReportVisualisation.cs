/*
 * Shows a DataSet in a new ReportFrm titled with the report name, opened modeless so the call
 * returns at once.
 */
using DevExpress.XtraEditors;
using Lorvomex.Reports.SqlQueryEditor.Interfaces;
using Lorvomex.Reports.SqlQueryEditor.UI;
using System.Data;
using System.Windows.Forms;

namespace Lorvomex.Reports.SqlQueryEditor.Implementations
{
    public class ReportVisualisation : IReportVisualisation
    {
      public void Show(DataSet dataSet, string reportName)
      {
        ReportFrm form = new ReportFrm(dataSet, reportName);
        form.Show();
      }
  }
}
