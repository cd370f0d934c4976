namespace Lorvomex.Reports.SqlQueryEditor.UI
{
  partial class ReportFrm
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
      this.gcReport = new DevExpress.XtraGrid.GridControl();
      this.gvReport = new DevExpress.XtraGrid.Views.Grid.GridView();
      this.btnExportXls = new DevExpress.XtraEditors.SimpleButton();
      this.cmbResultSet = new DevExpress.XtraEditors.ComboBoxEdit();
      ((System.ComponentModel.ISupportInitialize)(this.gcReport)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.gvReport)).BeginInit();
      this.SuspendLayout();
      // 
      // gcReport
      // 
      this.gcReport.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.gcReport.Location = new System.Drawing.Point(8, 31);
      this.gcReport.MainView = this.gvReport;
      this.gcReport.Name = "gcReport";
      this.gcReport.Size = new System.Drawing.Size(893, 407);
      this.gcReport.TabIndex = 3;
      this.gcReport.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvReport});
      // 
      // gvReport
      // 
      this.gvReport.GridControl = this.gcReport;
      this.gvReport.Name = "gvReport";
      this.gvReport.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.False;
      this.gvReport.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.False;
      this.gvReport.OptionsBehavior.Editable = false;
      this.gvReport.OptionsBehavior.ReadOnly = true;
      this.gvReport.OptionsView.ShowGroupExpandCollapseButtons = false;
      this.gvReport.OptionsView.ShowGroupPanel = false;
      // 
      // btnExportXls
      // 
      this.btnExportXls.Location = new System.Drawing.Point(8, 2);
      this.btnExportXls.Name = "btnExportXls";
      this.btnExportXls.Size = new System.Drawing.Size(87, 23);
      this.btnExportXls.TabIndex = 4;
      this.btnExportXls.Text = "Export do excela";
      this.btnExportXls.Click += new System.EventHandler(this.btnExportXls_Click);
      // 
      // cmbResultSet
      // 
      this.cmbResultSet.Location = new System.Drawing.Point(8, 444);
      this.cmbResultSet.Name = "cmbResultSet";
      this.cmbResultSet.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
      this.cmbResultSet.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
      this.cmbResultSet.SelectedIndexChanged += new System.EventHandler(this.cmbResultSet_SelectedIndexChanged);
      // 
      // ReportFrm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(913, 483);
      this.Controls.Add(this.btnExportXls);
      this.Controls.Add(this.gcReport);
      this.Controls.Add(this.cmbResultSet);
      this.IconOptions.LargeImage = global::Lorvomex.Reports.SqlQueryEditor.WinForms.Properties.Resources.Reports;
      this.Name = "ReportFrm";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Raporty SQL";
      this.Load += new System.EventHandler(this.ReportFrm_Load);
      ((System.ComponentModel.ISupportInitialize)(this.gcReport)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.gvReport)).EndInit();
      this.ResumeLayout(false);
    }

    private DevExpress.XtraGrid.GridControl gcReport;
    private DevExpress.XtraGrid.Views.Grid.GridView gvReport;
    private DevExpress.XtraEditors.SimpleButton btnExportXls;
    private DevExpress.XtraEditors.ComboBoxEdit cmbResultSet;
  }
}
