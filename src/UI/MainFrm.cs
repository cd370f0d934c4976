/*
 * Lists saved SQL reports in a grid and lets the user create, edit, delete and run them, checking
 * modify or execute rights first. Queries are built in the DevExpress query builder against the
 * first stored connection, serialized to XML and saved through the report repository. Running a
 * report rebuilds its SQL text and parameters, asks for parameter values when there are any,
 * executes through BaseDataAdapter and hands the DataSet to the visualisation. After a change the
 * grid is reloaded and the report last acted on is refocused by file name. Closing the form
 * disposes the connection container.
 */
using DevExpress.DataAccess.ConnectionParameters;
using DevExpress.DataAccess.Native.Sql;
using DevExpress.DataAccess.Sql;
using DevExpress.DataAccess.UI.Sql;
using DevExpress.DataAccess.Wizard.Services;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using Sage.PL.Users.Interfaces.Services;
using Lorvomex.Common.Defs.Tracing;
using Lorvomex.Reports.SqlQueryEditor.DAL;
using Lorvomex.Reports.SqlQueryEditor.Helpers;
using Lorvomex.Reports.SqlQueryEditor.Interfaces;
using Lorvomex.Reports.SqlQueryEditor.Models;
using Lorvomex.Reports.SqlQueryEditor.WinForms.Constants;
using Lorvomex.Reports.SqlQueryEditor.WinForms.UI;
using System;
using System.Linq;
using System.Windows.Forms;

namespace Lorvomex.Reports.SqlQueryEditor.UI;

public partial class MainFrm : XtraForm
{
    private readonly IReportRepository _reportRepository;
    private readonly IConnectionStorageService _connectionStorageService;
    private readonly IConnectionContainer _connectionContainer;
    private readonly IReportVisualisation _reportVisualisation;
    private readonly IPermissionsManager _permissionsManager;
    private readonly BaseDataAdapter _dataAdapter;
    private Report _lastFocusedReport;

    public bool IsBusy { get; private set; }

    /// <summary>
    /// Both rights are asked of the permissions manager on every read, not cached, so a change in
    /// rights applies on the next click.
    /// </summary>
    private bool _isModifyingPermission => _permissionsManager.VerifyAccess(ReportPermissionGuids.ModifyReportGuid.ToString());
    private bool _isExecutingPermission => _permissionsManager.VerifyAccess(ReportPermissionGuids.ExecuteReportGuid.ToString());

    public MainFrm(
        IReportRepository reportRepository,
        IConnectionStorageService connectionStorageService,
        IConnectionContainer connectionContainer,
        IReportVisualisation reportVisualisation,
        IPermissionsManager permissionsManager,
        BaseDataAdapter dataAdapter)
    {
        // _permissionsManager must be set before InitializeComponent, because the designer code
        // reads _isModifyingPermission to choose between the new, edit and delete controls and the
        // no-permissions label. With the order swapped, that read would throw a
        // NullReferenceException.
        _permissionsManager = permissionsManager;
        _dataAdapter = dataAdapter;
        InitializeComponent();
        _reportRepository = reportRepository;
        _connectionStorageService = connectionStorageService;
        _connectionContainer = connectionContainer;
        _reportVisualisation = reportVisualisation;

        MinimumSize = new System.Drawing.Size(350, 200);
    }

    /// <summary>
    /// Only the first stored connection is used. With none stored the result is null, and NewReport
    /// and EditReport then do nothing.
    /// </summary>
    private DataConnectionParametersBase GetConnectionParameters()
    {
        return _connectionStorageService.GetConnections().FirstOrDefault()?.ConnectionParameters;
    }

    private void MainFrm_Load(object sender, EventArgs e)
    {
        LoadReports();
    }

    private void btnNewQuery_Click(object sender, EventArgs e)
    {
        if (!_isModifyingPermission)
        {
            MessageBox.Show("Brak uprawnień: Modyfikowanie zapytań SQL");
            return;
        }

        NewReport();
    }

    private void btnDelete_ButtonClick(object sender, ButtonPressedEventArgs e)
    {
        if (!_isModifyingPermission)
        {
            MessageBox.Show("Brak uprawnień: Modyfikowanie zapytań SQL");
            return;
        }

        var answer = MessageBox.Show("Czy na pewno chcesz usunąć wskazany raport?", "Akcja wymaga potwierdzenia",
            MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
        if (answer == DialogResult.OK)
        {
            // The focused row is read after the confirmation, so the row focused when OK is
            // pressed is the one removed.
            var report = gvReports.GetFocusedRow() as Report ?? throw new ArgumentNullException();
            _reportRepository.Remove(report);
            LoadReports();
        }
    }

    private void btnEdytuj_Click(object sender, EventArgs e)
    {
        var report = gvReports.GetFocusedRow() as Report;
        // The report is stored before the null check so LoadReports can refocus it after the edit.
        // A null row throws, and this handler does not catch it.
        _lastFocusedReport = report;
        if (report == null)
            throw new ArgumentNullException();

        EditReport(report);
        LoadReports();
    }

    private void btnExecute_Click(object sender, EventArgs e)
    {
        var report = gvReports.GetFocusedRow() as Report;
        _lastFocusedReport = report;
        if (report == null)
            throw new ArgumentNullException();

        RunReport(report);
    }

    private void NewReport()
    {
        // IsBusy stays true while the builder and naming dialogs are open. The finally block
        // resets it on every exit, including the return when naming is cancelled.
        IsBusy = true;
        try
        {
            var connectionParams = GetConnectionParameters();

            if (connectionParams != null)
            {
                using var sqlDataSource = new SqlDataSource(connectionParams);
                var context = new QueryBuilderEditQueryContext { EnableCustomSql = true };

                // A false result means the builder was cancelled, and any query it left is
                // ignored.
                bool result = SqlDataSourceUIHelper.AddQueryWithQueryBuilder(sqlDataSource, context);

                var query = sqlDataSource.Queries.FirstOrDefault();
                if (result && query != null)
                {
                    // "Temp" is replaced by SetReportName. If naming is cancelled, the report is
                    // never added.
                    var report = new Report("Temp", DXQueryHelper.SerializeReportToXML(query));
                    if (!SetReportName(report))
                        return;

                    _reportRepository.Add(report);

                    LoadReports();
                    // The new report is focused here because LoadReports refocuses
                    // _lastFocusedReport, which still points at an earlier report.
                    SetFocusOnRow(report);
                }
            }
        }
        catch (SqlExecutionException ex)
        {
            // Syntax errors from the builder are shown to the user; any other failure is traced
            // and shown as unsaved changes.
            MessageBox.Show(ex.InnerException.Message + " Zmiany nie zostały zapisane.", "Błąd składni", MessageBoxButtons.OK,
                MessageBoxIcon.Hand);
        }
        catch (Exception ex)
        {
            FTrace.TraceError(ex.ToString(), "Raporty SQL");
            MessageBox.Show(ex.Message + " Zmiany nie zostały zapisane.", "Błąd zapisu", MessageBoxButtons.OK,
                MessageBoxIcon.Hand);
        }
        finally
        {
            IsBusy = false;
        }
    }

    private void EditReport(Report report)
    {
        IsBusy = true;
        try
        {
            // The rights check sits inside the try so the finally block still clears IsBusy on
            // this early return.
            if (!_isModifyingPermission)
            {
                MessageBox.Show("Brak uprawnień: Modyfikowanie zapytań SQL");
                return;
            }

            if (report == null || String.IsNullOrEmpty(report.Query))
            {
                MessageBox.Show("Błędny lub nieistniejący raport!", "Błąd raportu", MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);
                return;
            }

            var connectionParams = GetConnectionParameters();
            if (connectionParams != null)
            {
                using var sqlDataSource = new SqlDataSource(connectionParams);

                var context = new QueryBuilderEditQueryContext { EnableCustomSql = true };

                // The stored XML is turned back into a query and added to the empty data source.
                // The builder gets that first query, and the first query is read back after it
                // returns true.
                sqlDataSource.Queries.Add(DXQueryHelper.GetQueryFromReport(report));

                try
                {
                    bool result =
                        SqlDataSourceUIHelper.EditQueryWithQueryBuilder(sqlDataSource.Queries.FirstOrDefault(), context);

                    if (result)
                    {
                        var query = sqlDataSource.Queries.FirstOrDefault();

                        // Only Query is replaced; FileName and the report's other values stay as
                        // they were.
                        report.Query = DXQueryHelper.SerializeReportToXML(query);

                        _reportRepository.Update(report);
                    }
                }
                catch (SqlExecutionException ex)
                {
                    MessageBox.Show(ex.InnerException.Message + " Zmiany nie zostały zapisane.", "Błąd składni", MessageBoxButtons.OK,
                        MessageBoxIcon.Hand);
                }
                catch (Exception ex)
                {
                    FTrace.TraceError(ex.ToString(), "Raporty SQL");
                    MessageBox.Show(ex.Message + " Zmiany nie zostały zapisane.", "Błąd zapisu", MessageBoxButtons.OK,
                        MessageBoxIcon.Hand);
                }
            }
        }
        finally
        {
            IsBusy = false;
        }
    }

    private void RunReport(Report report)
    {
        if (!_isExecutingPermission)
        {
            MessageBox.Show("Brak uprawnień: Wykonywanie zapytań SQL");
            return;
        }

        if (report == null || String.IsNullOrEmpty(report.Query))
        {
            MessageBox.Show("Błędny lub nieistniejący raport!", "Błąd raportu", MessageBoxButtons.OK,
                MessageBoxIcon.Hand);
            return;
        }

        try
        {
            // The SQL text and its parameters come back together. Any parameters are shown in
            // QueryParamsForm, and cancelling that form skips execution.
            var (query, parameters) = DXQueryHelper.GetSqlQueryFromReport(GetConnectionParameters(), report);

            if (parameters != null && parameters.Any())
            {
                using var paramsForm = new QueryParamsForm(report.FileName);
                paramsForm.SetData(parameters);

                if (paramsForm.ShowDialog() != DialogResult.OK)
                    return;

                parameters = paramsForm.GetData();
            }

            if (query != null)
            {
                // executeCommand traces database errors and returns null, so a failed query shows
                // nothing and never reaches the catch below.
                var data = _dataAdapter.executeCommand(query, parameters);
                if (data != null)
                    _reportVisualisation.Show(data, report.FileName);
            }
        }
        catch (Exception ex)
        {
            // Other errors are only traced, with no message to the user, unlike in NewReport and
            // EditReport.
            FTrace.TraceError(ex.ToString(), "Raporty SQL");
        }
    }

    /// <summary>
    /// Returns true only on OK, after copying the entered name into the report. Any other result
    /// leaves the name unchanged, and the caller drops the report.
    /// </summary>
    private bool SetReportName(Report report)
    {
        using var frmName = new FileNameFrm();

        if (frmName.ShowDialog() == DialogResult.OK)
        {
            report.FileName = frmName.reportName;
            return true;
        }
        return false;
    }

    private void LoadReports()
    {
        // BeginUpdate and EndUpdate wrap the rebind so the grid redraws once. The report last
        // acted on is then refocused.
        gcReports.BeginUpdate();
        gcReports.DataSource = _reportRepository.GetList();
        gcReports.EndUpdate();

        SetFocusOnRow(_lastFocusedReport);
    }

    private void MainFrm_FormClosed(object sender, FormClosedEventArgs e)
    {
        // The form disposes the container when it closes. With ConnectionContainer, this rolls
        // back an open transaction and closes the connection.
        _connectionContainer.Dispose();
    }

    private void SetFocusOnRow(Report focusedReport)
    {
        if (focusedReport == null)
            return;

        if (gvReports == null || gvReports.DataRowCount == 0)
            return;

        // Rows are matched by FileName rather than by reference, so a reloaded list can still be
        // matched. For example, with rows named A, B and C and B focused, the lambda matches at i
        // = 1, which becomes the handle.
        var reportRowHandle = Enumerable.Range(0, gvReports.DataRowCount).FirstOrDefault(i =>
            gvReports.GetRow(i) is Report r && r.FileName == focusedReport.FileName);

        if (reportRowHandle < 0)
            return;

        // The index from Range is used directly as the row handle; data rows in this view are
        // addressed by handles 0 to DataRowCount - 1.
        gvReports.FocusedRowHandle = reportRowHandle;
        gvReports.SelectRow(reportRowHandle);
    }
}
