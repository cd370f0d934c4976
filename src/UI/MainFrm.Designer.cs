namespace Lorvomex.Reports.SqlQueryEditor.UI;

partial class MainFrm
{
    /// <summary>
    /// Wymagana zmienna projektanta.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Wyczyść wszystkie używane zasoby.
    /// </summary>
    /// <param name="disposing">prawda, jeżeli zarządzane zasoby powinny zostać zlikwidowane; Fałsz w przeciwnym wypadku.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Kod generowany przez Projektanta formularzy systemu Windows

    /// <summary>
    /// Wymagana metoda obsługi projektanta — nie należy modyfikować
    /// jej zawartości w edytorze kodu.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainFrm));
        this.gcReports = new DevExpress.XtraGrid.GridControl();
        this.gvReports = new DevExpress.XtraGrid.Views.Grid.GridView();
        this.FileName = new DevExpress.XtraGrid.Columns.GridColumn();
        this.edit = new DevExpress.XtraGrid.Columns.GridColumn();
        this.btnDelete = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
        this.execute = new DevExpress.XtraGrid.Columns.GridColumn();
        this.btnExecute = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
        ((System.ComponentModel.ISupportInitialize)(this.gcReports)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.gvReports)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.btnExecute)).BeginInit();
        this.SuspendLayout();
        // 
        // gcReports
        // 
        this.gcReports.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
        this.gcReports.Location = new System.Drawing.Point(8, 47);
        this.gcReports.MainView = this.gvReports;
        this.gcReports.Name = "gcReports";
        this.btnNewQuery = new DevExpress.XtraEditors.SimpleButton();
        this.btnEdit = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
        this.delete = new DevExpress.XtraGrid.Columns.GridColumn();
        if (_isModifyingPermission)
        {
            // 
            // btnNewQuery
            // 
            this.btnNewQuery.Location = new System.Drawing.Point(8, 8);
            this.btnNewQuery.Margin = new System.Windows.Forms.Padding(2);
            this.btnNewQuery.Name = "btnNewQuery";
            this.btnNewQuery.Size = new System.Drawing.Size(127, 23);
            this.btnNewQuery.TabIndex = 0;
            this.btnNewQuery.Text = "Nowy raport";
            this.btnNewQuery.Click += new System.EventHandler(this.btnNewQuery_Click);
            // 
            // btnEdit
            // 
            ((System.ComponentModel.ISupportInitialize)(this.btnEdit)).BeginInit();
            // 
            // btnDelete
            // 
            ((System.ComponentModel.ISupportInitialize)(this.btnDelete)).BeginInit();
            this.Controls.Add(this.btnNewQuery);   
            // 
            // edit
            // 
            this.edit.Caption = "Edytuj";
            this.edit.ColumnEdit = this.btnEdit;
            this.edit.Name = "edit";
            this.edit.Visible = true;
            this.edit.VisibleIndex = 1;
            this.edit.Width = 71;
            // 
            // btnEdit
            // 
            this.btnEdit.AutoHeight = false;
            this.btnEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis)});
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.btnEdit.Click += new System.EventHandler(this.btnEdytuj_Click);
            // 
            // delete
            // 
            this.delete.Caption = "Usuń";
            this.delete.ColumnEdit = this.btnDelete;
            this.delete.Name = "delete";
            this.delete.Visible = true;
            this.delete.VisibleIndex = 2;
            this.delete.Width = 71;
            // 
            // btnDelete
            // 
            this.btnDelete.AutoHeight = false;
            this.btnDelete.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Right)});
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.btnDelete.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.btnDelete_ButtonClick);
            ((System.ComponentModel.ISupportInitialize)(this.btnEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnDelete)).EndInit();
        }
        else
        {
            this.noPermissionsLabel =  new System.Windows.Forms.Label();
            this.noPermissionsLabel.AutoSize = true;
            this.noPermissionsLabel.Location = new System.Drawing.Point(6,6);
            this.noPermissionsLabel.Name = "";
            this.noPermissionsLabel.Size = new System.Drawing.Size(41, 16);
            this.noPermissionsLabel.TabIndex = 1;
            this.noPermissionsLabel.Text = "Brak uprawnień: Modyfikowanie zapytań SQL";
            this.Controls.Add(this.noPermissionsLabel); 
        }
        // 
        // gcReports.RepositoryItems
        // 
        this.gcReports.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
        this.btnEdit,
        this.btnDelete,
        this.btnExecute});
        this.gcReports.Size = new System.Drawing.Size(489, 369);
        this.gcReports.TabIndex = 3;
        this.gcReports.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
        this.gvReports});
        // 
        // gvReports
        // 
        this.gvReports.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.FileName,
            this.edit,
            this.delete,
            this.execute});
        this.gvReports.GridControl = this.gcReports;
        this.gvReports.Name = "gvReports";
        this.gvReports.OptionsView.ShowGroupExpandCollapseButtons = false;
        this.gvReports.OptionsView.ShowGroupPanel = false;
        // 
        // FileName
        // 
        this.FileName.Caption = "Nazwa raportu";
        this.FileName.FieldName = "FileName";
        this.FileName.Name = "FileName";
        this.FileName.OptionsColumn.AllowEdit = false;
        this.FileName.OptionsColumn.ReadOnly = true;
        this.FileName.Visible = true;
        this.FileName.VisibleIndex = 0;
        this.FileName.Width = 274;
        // 
        // execute
        // 
        this.execute.Caption = "Wykonaj";
        this.execute.ColumnEdit = this.btnExecute;
        this.execute.Name = "execute";
        this.execute.Visible = true;
        this.execute.VisibleIndex = 3;
        this.execute.Width = 50;
        // 
        // btnExecute
        // 
        this.btnExecute.AutoHeight = false;
        this.btnExecute.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
        new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Left)});
        this.btnExecute.Name = "btnExecute";
        this.btnExecute.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
        this.btnExecute.Click += new System.EventHandler(this.btnExecute_Click);
        // 
        // MainFrm
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(509, 428);
        this.Controls.Add(this.gcReports);
        this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("MainFrm.IconOptions.Icon")));
        this.Name = "MainFrm";
        this.Text = "Raporty SQL";
        this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainFrm_FormClosed);
        this.Load += new System.EventHandler(this.MainFrm_Load);
        ((System.ComponentModel.ISupportInitialize)(this.gcReports)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.gvReports)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.btnExecute)).EndInit();
        this.ResumeLayout(false);

    }
    #endregion

    private DevExpress.XtraEditors.SimpleButton btnNewQuery;
    private DevExpress.XtraGrid.GridControl gcReports;
    private DevExpress.XtraGrid.Views.Grid.GridView gvReports;
    private DevExpress.XtraGrid.Columns.GridColumn FileName;
    private DevExpress.XtraGrid.Columns.GridColumn edit;
    private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit btnEdit;
    private DevExpress.XtraGrid.Columns.GridColumn delete;
    private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit btnDelete;
    private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit btnExecute;
    private DevExpress.XtraGrid.Columns.GridColumn execute;
    private System.Windows.Forms.Label noPermissionsLabel;
}
