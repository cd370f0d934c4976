/*
 * Asks the user for a new report name and exposes it through reportName once it passes validation.
 * The OK click runs the Validating handler. That handler rejects invalid file-name characters,
 * blank names, and names whose .sql file already exists in the folder the repository writes to.
 * DialogResult is set only on success.
 */
using DevExpress.XtraEditors;
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Lorvomex.Reports.SqlQueryEditor.UI
{
    public partial class FileNameFrm : XtraForm
    {
      private string _reportRepositoryPath =
        $"{System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal)}\\Fabrikam\\SQLQueries";

      public string reportName;


    public FileNameFrm()
      {
        InitializeComponent();
        // Caps the name so that folder path plus name stays within 254 characters; for example, a
        // 60-character folder path leaves 194.
        int maxTxtLength = 254 - _reportRepositoryPath.Length;
        txtReportName.Properties.MaxLength = maxTxtLength;
        this.MinimumSize= new Size(350,150);

      }

      private void btnOk_Click(object sender, EventArgs e)
      {
        if (txtReportName.DoValidate())
        {
          // The name is saved trimmed; validation checked that same trimmed name for existence.
          reportName = txtReportName.Text.Trim();
          DialogResult = DialogResult.OK;
        }
      }

      private void txtReportName_Validating(object sender, CancelEventArgs e)
      {
        // The checks do not stop at the first failure, so when several fail, the last ErrorText
        // set is the one shown.
        if (txtReportName.Text.IndexOfAny(Path.GetInvalidFileNameChars()) != -1)
        {
          txtReportName.ErrorText = "Nazwa zawiera niedozwolone znaki";
          e.Cancel = true;
        }

        if (txtReportName.Text.Trim().Length < 1)
        {
          txtReportName.ErrorText = "Nazwa nie może być pusta";
          e.Cancel = true;
        }

        // Checks the trimmed name, the one that gets saved, so " a" is refused when "a" exists.
        if (File.Exists(Path.Combine(_reportRepositoryPath, txtReportName.Text.Trim())+".sql")) 
        {
          txtReportName.ErrorText = "Raport o takiej nazwie już istnieje";
          e.Cancel = true;
        }

      }
    }
}
