/*
 * Drives the query builder and report-name dialogs from the main window to check how reports are
 * created, named and edited. Each helper returns a function that takes a dialog form and returns
 * false for any form it does not expect, and the tests pass these functions in order to Ui.Answer
 * before acting on the window. What reached disk is read back from the saved .sql file through
 * DXQueryHelper.GetQueryFromReport. Failures are recognised by the titles of the dialogs that
 * follow, and the reports folder and the database are checked for leftovers.
 */
using DevExpress.DataAccess.Sql;
using DevExpress.DataAccess.UI.Sql;
using DevExpress.XtraEditors;
using Lorvomex.Reports.SqlQueryEditor.Helpers;
using Lorvomex.Reports.SqlQueryEditor.Models;
using Lorvomex.Reports.SqlQueryEditor.UI;
using System;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Tests;

public class BuilderTests
{
    /// <summary>
    /// For a QueryBuilderForm, clears the parameter rows, adds one row per array and returns the
    /// result of Ui.Click on "OK". Each array holds the name, the type name, the value as text and
    /// a flag that is false for a parameter stored without an Expression attribute. Any other form
    /// gives false.
    /// </summary>
    private static Func<Form, bool> Build(string sql, params object[][] parameters) => d =>
    {
        if (!(d is QueryBuilderForm builder))
            return false;
        builder.Sql = sql;
        builder.Parameters.Clear();
        foreach (var parameter in parameters)
            builder.Parameters.Add(parameter);
        return Ui.Click(d, "OK");
    };

    /// <summary>
    /// Puts the name into the dialog's text editor, then returns the result of Ui.Click on "OK";
    /// forms other than FileNameFrm give false.
    /// </summary>
    private static Func<Form, bool> Name(string name) => d =>
    {
        if (!(d is FileNameFrm))
            return false;
        Ui.Find<TextEdit>(d).Text = name;
        return Ui.Click(d, "OK");
    };

    /// <summary>
    /// The assignment runs only when Ui.IsMessageBox holds, and its comparison is always true, so
    /// the box gets OK and the function reports true.
    /// </summary>
    private static bool Ok(Form dialog) => Ui.IsMessageBox(dialog) && (dialog.DialogResult = DialogResult.OK) == DialogResult.OK;

    /// <summary>
    /// Parses the report's stored .sql file into a CustomSqlQuery, so the stored SQL and typed
    /// parameter values can be checked.
    /// </summary>
    private static CustomSqlQuery Saved(string name) =>
        (CustomSqlQuery)DXQueryHelper.GetQueryFromReport(new Report(name, File.ReadAllText(Path.Combine(TestHost.ReportsFolder, name + ".sql"))));

    [Fact]
    public void NewReportIsCheckedWithoutEffectsNamedSavedAndFocused()
    {
        using var mainFrm = new TestHost().Open();

        // The value is entered as the text "21" with type Int32, so it must come back from the
        // file as the integer 21.
        Ui.Answer(Build("create table nie_zostaje(x integer); select @a * 2 as wynik", new object[] { "a", "Int32", "21", false }), Name("nowy"));
        Ui.Find<SimpleButton>(mainFrm).PerformClick();

        var saved = Saved("nowy");
        Assert.Equal("create table nie_zostaje(x integer); select @a * 2 as wynik", saved.Sql);
        Assert.Equal(21, saved.Parameters.Single().Value);
        Assert.Equal("nowy", Ui.Grid(mainFrm).CurrentRow.Cells[0].Value);
        // The builder's SQL creates nie_zostaje, so a failing select shows that the query was
        // checked without leaving that table behind.
        using var connection = new SqlConnection(new TestHost().AdministrationConnectionString);
        connection.Open();
        Assert.Throws<SqlException>(() => new SqlCommand("select * from nie_zostaje", connection).ExecuteScalar());

        // The name is free when the dialog accepts it, but another file is written under it before
        // the handler returns. Saving must then fail, with the third dialog titled Błąd zapisu,
        // and the foreign content inny must remain.
        var taken = Path.Combine(TestHost.ReportsFolder, "zajęty.sql");
        var dialogs = Ui.Answer(Build("select 2"), d =>
        {
            if (!Name("zajęty")(d))
                return false;
            File.WriteAllText(taken, "inny");
            return true;
        }, Ok);
        Ui.Find<SimpleButton>(mainFrm).PerformClick();
        Assert.Equal("Błąd zapisu", dialogs[2].Text);
        Assert.Equal("inny", File.ReadAllText(taken));
    }

    [Fact]
    public void NameDialogRefusesEmptyInvalidAndExistingNames()
    {
        // Gives the duplicate cases an existing file to clash with.
        TestHost.SaveReport("istniejący", "select 1");
        using var form = new FileNameFrm();
        form.Show();
        var editor = Ui.Find<TextEdit>(form);

        // Each pair is an entered name and the error expected in the editor. Because "istniejący "
        // also clashes, trailing spaces are trimmed before the existence check.
        foreach (var (name, error) in new[] { (" ", "Nazwa nie może być pusta"), ("a/b", "Nazwa zawiera niedozwolone znaki"),
            ("istniejący", "Raport o takiej nazwie już istnieje"), ("istniejący ", "Raport o takiej nazwie już istnieje") })
        {
            editor.Text = name;
            Ui.Click(form, "OK");
            Assert.NotEqual(DialogResult.OK, form.DialogResult);
            Assert.Equal(error, editor.ErrorText);
        }

        // An accepted name is trimmed, so " inny " becomes inny.
        editor.Text = " inny ";
        Ui.Click(form, "OK");
        Assert.Equal(DialogResult.OK, form.DialogResult);
        Assert.Equal("inny", form.reportName);
    }

    [Fact]
    public void EditOpensTheSavedQueryAndUpdatesTheSameFile()
    {
        TestHost.SaveReport("do edycji", "select 1 as a", "<Parameter Name=\"x\" Type=\"System.Int32\">4</Parameter>");
        using var mainFrm = new TestHost().Open();
        string shownSql = null;
        object[] shownParameter = null;

        Ui.Answer(d =>
        {
            if (!(d is QueryBuilderForm builder))
                return false;
            shownSql = builder.Sql;
            // Records the SQL and the first parameter row as the builder shows them, then keeps
            // that row unchanged while replacing the SQL.
            shownParameter = builder.Parameters[0].Cells.Cast<DataGridViewCell>().Select(c => c.Value).ToArray();
            return Build("select @x + 1 as b", shownParameter)(d);
        });
        Ui.Press(mainFrm, "do edycji", "Edytuj");

        Assert.Equal("select 1 as a", shownSql);
        Assert.Equal(new object[] { "x", "Int32", "4", false }, shownParameter);
        Assert.Equal("select @x + 1 as b", Saved("do edycji").Sql);

        var file = Path.Combine(TestHost.ReportsFolder, "do edycji.sql");
        // The file is deleted while the builder is open, so the save fails with Błąd zapisu as the
        // second dialog and must not create the file again.
        var dialogs = Ui.Answer(d =>
        {
            if (!(d is QueryBuilderForm))
                return false;
            File.Delete(file);
            return Ui.Click(d, "OK");
        }, Ok);
        Ui.Press(mainFrm, "do edycji", "Edytuj");
        Assert.Equal("Błąd zapisu", dialogs[1].Text);
        Assert.False(File.Exists(file));
    }

    [Fact]
    public void NothingIsSavedWhenTheServerRejectsTheSqlOrTheUserCancels()
    {
        TestHost.SaveReport("odrzucony", "select 1");
        using var mainFrm = new TestHost().Open();
        var files = Directory.GetFiles(TestHost.ReportsFolder);

        // The server rejects selec, so the second dialog is titled Błąd składni and no name dialog
        // follows.
        var dialogs = Ui.Answer(Build("selec 1"), Ok);
        Ui.Find<SimpleButton>(mainFrm).PerformClick();
        Assert.Equal("Błąd składni", dialogs[1].Text);

        dialogs = Ui.Answer(Build("selec 2"), Ok);
        Ui.Press(mainFrm, "odrzucony", "Edytuj");
        Assert.Equal("Błąd składni", dialogs[1].Text);
        Assert.Equal("select 1", Saved("odrzucony").Sql);

        // Cancelling the name dialog for a new report and pressing Anuluj in the builder during an
        // edit must both leave the folder exactly as it was listed at the start.
        Ui.Answer(Build("select 3"), d => d is FileNameFrm && (d.DialogResult = DialogResult.Cancel) == DialogResult.Cancel);
        Ui.Find<SimpleButton>(mainFrm).PerformClick();
        Ui.Answer(d => d is QueryBuilderForm && Ui.Click(d, "Anuluj"));
        Ui.Press(mainFrm, "odrzucony", "Edytuj");

        Assert.Equal(files, Directory.GetFiles(TestHost.ReportsFolder));
        Assert.Equal("select 1", Saved("odrzucony").Sql);
    }
}
