/*
 * Drives the report editor's main form in UI tests. TestHost supplies the connection string and
 * the permission answers the form asks for, builds the form from concrete repository and data
 * classes, and writes report files into the folder that the tests share. Ui walks the control tree
 * to find grids and buttons, raises grid cell clicks through the grid's non-public handler, and
 * answers modal dialogs from a timer while the test waits on them. Test parallelization is off for
 * the assembly because every test shares the static reports folder and the application's open
 * forms.
 */
using Lorvomex.Reports.SqlQueryEditor.DAL;
using Lorvomex.Reports.SqlQueryEditor.Implementations;
using Lorvomex.Reports.SqlQueryEditor.UI;
using Lorvomex.Reports.SqlQueryEditor.WinForms.Constants;
using Sage.PL.Database.Interfaces;
using Sage.PL.Users.Interfaces.Services;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests;

/// <summary>The host's part as the example plays it, with the rights a test grants.</summary>
public class TestHost : IConnectionStringProvider, IPermissionsManager
{
    public static readonly string ReportsFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Fabrikam", "SQLQueries");

    /// <summary>
    /// VerifyAccess reads these flags on every call.
    /// </summary>
    public bool Modify = true, Execute = true;

    public string AdministrationConnectionString => "Data Source=127.0.0.1,14331;Initial Catalog=Raporty;User ID=raporty;Password=raporty";

    /// <summary>
    /// The modify GUID returns Modify, the execute GUID returns Execute, and any other GUID returns
    /// false.
    /// </summary>
    public bool VerifyAccess(string permissionGuid) =>
        permissionGuid == ReportPermissionGuids.ModifyReportGuid.ToString() ? Modify
        : permissionGuid == ReportPermissionGuids.ExecuteReportGuid.ToString() && Execute;

    public MainFrm Create()
    {
        // The same container instance goes to both the form and BaseDataAdapter.
        var connectionContainer = new ConnectionContainer(this);
        return new MainFrm(new ReportRepository(), new ConnectionStorageService(this), connectionContainer,
            new ReportVisualisation(), this, new BaseDataAdapter(connectionContainer));
    }

    public MainFrm Open()
    {
        var mainFrm = Create();
        mainFrm.Show();
        // Lets the form process its pending messages before the test looks at its controls.
        Application.DoEvents();
        return mainFrm;
    }

    public static string SaveReport(string name, string sql, string parameters = "")
    {
        // An existing report with the same name is overwritten. Both arguments go into the XML as
        // given, so parameters must be markup that belongs before the Sql element.
        Directory.CreateDirectory(ReportsFolder);
        File.WriteAllText(Path.Combine(ReportsFolder, name + ".sql"),
            $"<SqlDataSource><Query Name=\"\">{parameters}<Sql>{sql}</Sql></Query></SqlDataSource>");
        return name;
    }
}

public static class Ui
{
    /// <summary>
    /// The search is depth-first and yields each control before its descendants. The root itself is
    /// not included.
    /// </summary>
    public static IEnumerable<Control> All(Control root) => root.Controls.Cast<Control>().SelectMany(c => All(c).Prepend(c));

    public static T Find<T>(Control root) => All(root).OfType<T>().First();

    public static DataGridView Grid(Form form) => Find<DataGridView>(form);

    /// <summary>
    /// Convert.ToString turns a null cell value into an empty string.
    /// </summary>
    public static IEnumerable<string> Cells(Form form, int column) =>
        Grid(form).Rows.Cast<DataGridViewRow>().Select(r => Convert.ToString(r.Cells[column].Value));

    /// <summary>Presses the button of a row's column the way a click on the cell does.</summary>
    public static void Press(Form form, string reportName, string caption)
    {
        var grid = Grid(form);
        var row = grid.Rows.Cast<DataGridViewRow>().First(r => Convert.ToString(r.Cells[0].Value) == reportName).Index;
        var column = grid.Columns.Cast<DataGridViewColumn>().First(c => c.HeaderText == caption).Index;
        // Invoking the protected handler raises CellContentClick as a real click would.
        typeof(DataGridView).GetMethod("OnCellContentClick", BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(grid, new object[] { new DataGridViewCellEventArgs(column, row) });
        Application.DoEvents();
    }

    /// <summary>
    /// Answers the modal dialogs that come next, in order: each step gets the open dialog and returns
    /// true once it has answered it.
    /// </summary>
    public static List<Form> Answer(params Func<Form, bool>[] steps)
    {
        var seen = new List<Form>();
        var timer = new Timer { Interval = 50 };
        timer.Tick += (s, e) =>
        {
            // The last visible modal form is taken as the dialog on top.
            var dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
            // A tick does nothing if no dialog is open, if all steps are done, or if the current
            // step returns false. A step that returns false is tried again on the next tick, 50 ms
            // later.
            if (dialog == null || seen.Count == steps.Length || !steps[seen.Count](dialog))
                return;
            seen.Add(dialog);
            if (seen.Count == steps.Length)
                timer.Stop();
        };
        timer.Start();
        // Call this before the action that opens the dialogs, because ShowDialog blocks the
        // caller. The list fills as each dialog is answered.
        return seen;
    }

    public static bool Click(Form dialog, string buttonText)
    {
        All(dialog).OfType<Button>().First(b => b.Text == buttonText).PerformClick();
        return true;
    }

    /// <summary>
    /// Compares only the runtime type name, so the check needs no reference to that form type.
    /// </summary>
    public static bool IsMessageBox(Form dialog) => dialog.GetType().Name == "MessageBoxForm";
}
