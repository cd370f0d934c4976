/*
 * Runs the SQL query editor as a standalone program. Host answers the host's connection-string and
 * permission interfaces from App.config. Main wires the repository, storage, visualisation and
 * data adapter into MainFrm and passes it to Starter.Start.
 */
using Lorvomex.Reports.SqlQueryEditor;
using Lorvomex.Reports.SqlQueryEditor.DAL;
using Lorvomex.Reports.SqlQueryEditor.Implementations;
using Lorvomex.Reports.SqlQueryEditor.UI;
using Sage.PL.Database.Interfaces;
using Sage.PL.Users.Interfaces.Services;
using System;
using System.Configuration;
using System.Linq;

namespace Example;

/// <summary>
/// The host's part: reads the connection string and the granted rights from App.config and opens the
/// report window.
/// </summary>
public class Host : IConnectionStringProvider, IPermissionsManager
{
    public string AdministrationConnectionString =>
        ConfigurationManager.ConnectionStrings["Administration"].ConnectionString;

    /// <summary>
    /// A permission is granted when any ';'-separated GrantedPermissions entry parses to the same
    /// GUID, so letter case does not matter; entries that do not parse are skipped.
    /// </summary>
    public bool VerifyAccess(string permissionGuid) =>
        ConfigurationManager.AppSettings["GrantedPermissions"].Split(';')
            .Any(g => Guid.TryParse(g, out var granted) && granted == Guid.Parse(permissionGuid));

    [STAThread]
    public static void Main()
    {
        var host = new Host();
        // One container instance is given to both MainFrm and BaseDataAdapter.
        var connectionContainer = new ConnectionContainer(host);
        var mainFrm = new MainFrm(
            new ReportRepository(),
            new ConnectionStorageService(host),
            connectionContainer,
            new ReportVisualisation(),
            host,
            new BaseDataAdapter(connectionContainer));
        Starter.Start(mainFrm);
    }
}
