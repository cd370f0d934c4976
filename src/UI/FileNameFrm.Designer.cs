namespace Lorvomex.Reports.SqlQueryEditor.UI
{
    partial class FileNameFrm
    {
      private System.ComponentModel.IContainer components = null;

      protected override void Dispose(bool disposing)
      {
        if (disposing && (components != null))
        {
          components.Dispose();
        }
        base.Dispose(disposing);
      }

      private void InitializeComponent()
      {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FileNameFrm));
        this.txtReportName = new DevExpress.XtraEditors.TextEdit();
        this.lblReportName = new DevExpress.XtraEditors.LabelControl();
        this.btnOk = new DevExpress.XtraEditors.SimpleButton();
        ((System.ComponentModel.ISupportInitialize)(this.txtReportName.Properties)).BeginInit();
        this.SuspendLayout();
        // 
        // txtReportName
        // 
        this.txtReportName.Location = new System.Drawing.Point(12, 23);
        this.txtReportName.Name = "txtReportName";
        this.txtReportName.Size = new System.Drawing.Size(281, 20);
        this.txtReportName.TabIndex = 0;
        this.txtReportName.Validating += new System.ComponentModel.CancelEventHandler(this.txtReportName_Validating);
        // 
        // lblReportName
        // 
        this.lblReportName.Location = new System.Drawing.Point(13, 4);
        this.lblReportName.Name = "lblReportName";
        this.lblReportName.Size = new System.Drawing.Size(75, 13);
        this.lblReportName.TabIndex = 1;
        this.lblReportName.Text = "Nazwa raportu:";
        // 
        // btnOk
        // 
        this.btnOk.Location = new System.Drawing.Point(218, 49);
        this.btnOk.Name = "btnOk";
        this.btnOk.TabIndex = 2;
        this.btnOk.Text = "OK";
        this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
        // 
        // FileNameFrm
        // 
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
        this.ClientSize = new System.Drawing.Size(305, 78);
        this.Controls.Add(this.btnOk);
        this.Controls.Add(this.lblReportName);
        this.Controls.Add(this.txtReportName);
        this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("FileNameFrm.IconOptions.Icon")));
        this.MaximumSize = new System.Drawing.Size(307, 110);
        this.MinimumSize = new System.Drawing.Size(307, 110);
        this.Name = "FileNameFrm";
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        this.Text = "Podaj nazwę dla raportu";
        ((System.ComponentModel.ISupportInitialize)(this.txtReportName.Properties)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
      }

      private DevExpress.XtraEditors.TextEdit txtReportName;
      private DevExpress.XtraEditors.LabelControl lblReportName;
      private DevExpress.XtraEditors.SimpleButton btnOk;
    }
}
