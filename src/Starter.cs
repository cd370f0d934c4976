/*
 * Shows a MainFrm as a modal dialog, one at a time, guarded by two static flags. Start sets the
 * flags and blocks in ShowDialog. Exit marks the close as intended and closes the form on its UI
 * thread, so an exception thrown while that close is under way is swallowed rather than rethrown.
 */
using Lorvomex.Reports.SqlQueryEditor.UI;
using System;
using System.Windows.Forms;

namespace Lorvomex.Reports.SqlQueryEditor;

public static class Starter
{
    private static bool _isClosing;
    private static bool _instanceCreated;

    [STAThread]
    public static void Start(MainFrm mainFrm)
    {
        ThrowIfNull(mainFrm);

        // A repeat call while a dialog is showing only focuses the form it was given.
        if (_instanceCreated)
        {
            mainFrm.Focus();
            return;
        }

        try
        {
            _isClosing = false;
            _instanceCreated = true;
            mainFrm.ShowDialog();
        }
        catch (Exception)
        {
            if (!_isClosing)
                throw;
        }
        finally
        {
            _instanceCreated = false;
        }
    }

    [STAThread]
    public static void Exit(MainFrm mainFrm)
    {
        ThrowIfNull(mainFrm);

        _isClosing = true;
        mainFrm.Invoke(new MethodInvoker(() => mainFrm.Close()));
        _instanceCreated = false;
    }

    private static void ThrowIfNull(MainFrm mainFrm)
    {
        if (mainFrm == null)
            throw new ArgumentNullException(nameof(mainFrm));
    }
}
