/*
 * Checks the main report window against the saved report files and the host's rights. It covers
 * the list, deletion after confirmation, what is hidden or refused without the modify or execute
 * right, and starting and stopping the window through Starter across threads. Each test saves its
 * own reports into the shared reports folder before the window opens.
 */
using DevExpress.XtraEditors;
using Lorvomex.Reports.SqlQueryEditor;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Tests;

public class ReportWindowTests
{
    [Fact]
    public void ListsTheSavedReportsByName()
    {
        TestHost.SaveReport("lista 1", "select 1");
        TestHost.SaveReport("lista 2", "select 2");
        using var mainFrm = new TestHost().Open();

        // Other tests save into the same folder, so the expected names are read from the .sql
        // files found there and compared without regard to order.
        var files = Directory.GetFiles(TestHost.ReportsFolder, "*.sql").Select(Path.GetFileNameWithoutExtension);
        Assert.Equal(files.OrderBy(f => f), Ui.Cells(mainFrm, 0).OrderBy(f => f));
        Assert.Contains("lista 2", Ui.Cells(mainFrm, 0));
    }

    [Fact]
    public void DeleteAsksAndRemovesTheFileOnlyOnOk()
    {
        var file = Path.Combine(TestHost.ReportsFolder, TestHost.SaveReport("do usunięcia", "select 1") + ".sql");
        using var mainFrm = new TestHost().Open();

        // Cancelling the confirmation must keep the file; only the OK answer below removes both
        // the file and its row.
        Ui.Answer(d => Ui.IsMessageBox(d) && (d.DialogResult = DialogResult.Cancel) == DialogResult.Cancel);
        Ui.Press(mainFrm, "do usunięcia", "Usuń");
        Assert.True(File.Exists(file));

        Ui.Answer(d => Ui.IsMessageBox(d) && (d.DialogResult = DialogResult.OK) == DialogResult.OK);
        Ui.Press(mainFrm, "do usunięcia", "Usuń");
        Assert.False(File.Exists(file));
        Assert.DoesNotContain("do usunięcia", Ui.Cells(mainFrm, 0));
    }

    [Fact]
    public void WithoutTheModifyRightThereIsNoNewEditOrDelete()
    {
        TestHost.SaveReport("prawa", "select 1");
        // With Modify false, the window must show a label naming the missing right, contain no
        // SimpleButton and keep only the name and Wykonaj columns.
        using var mainFrm = new TestHost { Modify = false }.Open();

        Assert.Contains(Ui.All(mainFrm).OfType<Label>(), l => l.Text == "Brak uprawnień: Modyfikowanie zapytań SQL");
        Assert.Empty(Ui.All(mainFrm).OfType<SimpleButton>());
        Assert.Equal(new[] { "Nazwa raportu", "Wykonaj" }, Ui.Grid(mainFrm).Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText));
    }

    [Fact]
    public void WithoutTheExecuteRightRunIsRefused()
    {
        TestHost.SaveReport("bez wykonania", "select 1");
        using var mainFrm = new TestHost { Execute = false }.Open();

        // The refusal must be the only dialog, and no window titled with the report name may open.
        var dialogs = Ui.Answer(d => Ui.IsMessageBox(d) && (d.DialogResult = DialogResult.OK) == DialogResult.OK);
        Ui.Press(mainFrm, "bez wykonania", "Wykonaj");

        Assert.Single(dialogs);
        Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f.Text == "bez wykonania");
    }

    [Fact]
    public void ExitFromAnotherThreadClosesTheWindowAndASecondStartReturnsAtOnce()
    {
        // Create rather than Open is used so that Starter.Start first shows the window on the STA
        // thread below; Shown tells the test that the window is up.
        var mainFrm = new TestHost().Create();
        var shown = new ManualResetEventSlim();
        mainFrm.Shown += (s, e) => shown.Set();
        var thread = new Thread(() =>
        {
            Starter.Start(mainFrm);
        });
        thread.SetApartmentState(ApartmentState.STA);
        thread.Start();
        Assert.True(shown.Wait(10000));

        // A second Start on the same window must return within five seconds while the first thread
        // is still running the window.
        var second = new Thread(() => Starter.Start(mainFrm));
        second.Start();
        Assert.True(second.Join(5000));
        Assert.True(thread.IsAlive);

        // Exit is called from the test thread, not from the window's thread, and it must let the
        // first Start return.
        Starter.Exit(mainFrm);
        Assert.True(thread.Join(10000));
    }
}
