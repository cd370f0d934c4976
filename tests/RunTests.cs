/*
 * Runs saved reports end to end and checks each part they pass through. These are the parameter
 * dialog, the report window with one selectable page per result set, the data adapter with its
 * computed and empty parameters, error tracing and the transaction scope, and the xlsx export. The
 * first and last tests drive the forms through answered dialogs. The second calls DXQueryHelper,
 * ConnectionStorageService, ConnectionContainer and BaseDataAdapter directly on a report's XML.
 */
using ClosedXML.Excel;
using DevExpress.XtraEditors;
using Lorvomex.Reports.SqlQueryEditor.DAL;
using Lorvomex.Reports.SqlQueryEditor.Helpers;
using Lorvomex.Reports.SqlQueryEditor.Implementations;
using Lorvomex.Reports.SqlQueryEditor.Models;
using Lorvomex.Reports.SqlQueryEditor.UI;
using Lorvomex.Reports.SqlQueryEditor.WinForms.UI;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Tests;

public class RunTests
{
    /// <summary>
    /// For a QueryParamsForm, puts the value into its text editor and returns the result of
    /// Ui.Click on the given button; other forms give false.
    /// </summary>
    private static Func<Form, bool> AnswerParameters(string value, string button) => d =>
    {
        if (!(d is QueryParamsForm))
            return false;
        Ui.Find<TextEdit>(d).Text = value;
        return Ui.Click(d, button);
    };

    [Fact]
    public void RunAsksForParametersAndShowsEveryResultSet()
    {
        // Dropping and recreating the table makes every run start from the same three rows: Gdańsk
        // 470, Kraków 800 and Gdańsk 1.
        TestHost.SaveReport("miasta", "drop table if exists miasta; create table miasta(nazwa text, ludnosc integer);"
            + " insert into miasta values ('Gdańsk', 470), ('Kraków', 800), ('Gdańsk', 1);"
            + " select nazwa, ludnosc from miasta where nazwa = @city; select count(*) as liczba from miasta",
            "<Parameter Name=\"city\" Type=\"System.String\">Gdańsk</Parameter>");
        using var mainFrm = new TestHost().Open();

        // Cancelling the parameter dialog must not open a ReportFrm.
        Ui.Answer(AnswerParameters("Kraków", "Anuluj"));
        Ui.Press(mainFrm, "miasta", "Wykonaj");
        Assert.Empty(Application.OpenForms.OfType<ReportFrm>());

        Ui.Answer(AnswerParameters("Kraków", "OK"));
        Ui.Press(mainFrm, "miasta", "Wykonaj");
        using var reportFrm = Application.OpenForms.OfType<ReportFrm>().Single();
        // Lets the new window finish loading before its results are read.
        Application.DoEvents();
        var results = Ui.Find<ComboBoxEdit>(reportFrm);
        // Two select statements give two entries. With city Kraków the first result has one row,
        // with population 800.
        Assert.Equal(new[] { "Wynik 1", "Wynik 2" }, results.Properties.Items.Cast<string>());
        Assert.Equal(new[] { "Kraków" }, Ui.Cells(reportFrm, 0));
        Assert.Equal("800", Ui.Cells(reportFrm, 1).Single());

        results.SelectedIndex = 1;
        Assert.Equal("liczba", Ui.Grid(reportFrm).Columns[0].HeaderText);
        // The second result counts all three rows regardless of city, and switching to it replaces
        // the columns with liczba.
        Assert.Equal(new[] { "3" }, Ui.Cells(reportFrm, 0));
    }

    [Fact]
    public void ParametersReachTheServerComputedOrNullAFailingQueryIsTracedAndACommittedScopeCloses()
    {
        var host = new TestHost();
        // limit is 5 and next is the expression ?limit + 1, so next must reach the server as 6 and
        // come back as the long 6L. brak has no value and must arrive as DBNull.
        var report = new Report("wyrażenie", "<SqlDataSource><Query Name=\"\">"
            + "<Parameter Name=\"limit\" Type=\"System.Int32\">5</Parameter>"
            + "<Parameter Name=\"next\" Type=\"System.Int32\" Expression=\"true\">?limit + 1</Parameter>"
            + "<Parameter Name=\"brak\" Type=\"System.String\" />"
            + "<Sql>select @next as n, @brak as b</Sql></Query></SqlDataSource>");
        var connectionParameters = new ConnectionStorageService(host).GetConnections().First().ConnectionParameters;
        using var connectionContainer = new ConnectionContainer(host);
        var adapter = new BaseDataAdapter(connectionContainer);

        var (sql, parameters) = DXQueryHelper.GetSqlQueryFromReport(connectionParameters, report);
        var row = adapter.executeCommand(sql, parameters).Tables[0].Rows[0];
        Assert.Equal(6L, row["n"]);
        Assert.Equal(DBNull.Value, row["b"]);

        var trace = new StringWriter();
        Trace.Listeners.Add(new TextWriterTraceListener(trace));
        // A failing query gives null instead of throwing, and the error text goes to Trace, where
        // the added listener captures it.
        Assert.Null(adapter.executeCommand("select * from nie_ma_takiej_tabeli", null));
        Trace.Flush();
        Assert.Contains("no such table: nie_ma_takiej_tabeli", trace.ToString());

        // Runs a command inside a read-committed scope, then commits through the container's
        // transaction and closes its connection.
        connectionContainer.BeginScope(IsolationLevel.ReadCommitted, "raport");
        Assert.NotNull(adapter.executeCommand("select 1", null));
        connectionContainer.SqlTransaction.Commit();
        connectionContainer.CloseConnection();
    }

    [Fact]
    public void ParameterDialogConvertsToTheParameterTypeAndRefusesWhatDoesNotConvert()
    {
        using var form = new QueryParamsForm("liczby");
        // SqlParameter takes Int32 from the int 5, and the dialog converts the entered text to
        // that type.
        form.SetData(new[] { new SqlParameter("limit", 5) });
        form.Show();
        var editor = Ui.Find<TextEdit>(form);

        // pięć does not convert to Int32, so OK is refused with the type named in the error; 7
        // converts and comes back as the integer 7.
        editor.Text = "pięć";
        Ui.Click(form, "OK");
        Assert.NotEqual(DialogResult.OK, form.DialogResult);
        Assert.Equal("Wartość musi być typu Int32", editor.ErrorText);

        editor.Text = "7";
        Ui.Click(form, "OK");
        Assert.Equal(DialogResult.OK, form.DialogResult);
        Assert.Equal(7, form.GetData().Single().Value);
    }

    [Fact]
    public void ExportWritesTheShownResultSetToXlsx()
    {
        // With two result sets, the test can show that the export takes the selected second table
        // rather than the first.
        var dataSet = new DataSet();
        dataSet.Tables.Add().Columns.Add("nazwa");
        dataSet.Tables[0].Rows.Add("Gdańsk");
        dataSet.Tables.Add().Columns.Add("liczba", typeof(long));
        dataSet.Tables[1].Rows.Add(3L);
        // A fresh GUID name keeps the target file unique in the temp folder.
        var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");
        using var reportFrm = new ReportFrm(dataSet, "eksport");
        reportFrm.Show();
        Application.DoEvents();
        Ui.Find<ComboBoxEdit>(reportFrm).SelectedIndex = 1;

        Ui.Answer(d =>
        {
            // The save dialog's file name box starts as the report name eksport. The answer
            // replaces it with the temp path and returns the result of Ui.Click on Save.
            Ui.All(d).OfType<ComboBox>().First(c => c.Text == "eksport").Text = path;
            return Ui.Click(d, "Save");
        });
        Ui.Find<SimpleButton>(reportFrm).PerformClick();

        // A single sheet with the header liczba and the value 3 below it shows that only the
        // second table was written.
        using var workbook = new XLWorkbook(path);
        var sheet = workbook.Worksheets.Single();
        Assert.Equal("liczba", sheet.Cell(1, 1).GetString());
        Assert.Equal(3, sheet.Cell(2, 1).GetValue<int>());
    }
}
