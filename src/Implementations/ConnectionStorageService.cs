/*
 * Offers the DevExpress data wizard a single, fixed database connection built from the
 * administration connection string, and refuses to store new ones. The constructor parses that
 * string once into MsSqlConnectionParameters. It keeps the result in a dictionary keyed by the
 * connection's display name, which Contains and GetConnections then read. Nothing changes the
 * dictionary after construction.
 */
using System;
using DevExpress.DataAccess.Wizard.Model;
using DevExpress.DataAccess.Wizard.Services;
using Sage.PL.Database.Interfaces;
using System.Collections.Generic;
using System.Data.SqlClient;
using DevExpress.DataAccess.ConnectionParameters;
using DevExpress.DataAccess.Native;
using DevExpress.DataAccess.Native.Sql.ConnectionProviders;
using DevExpress.DataAccess.Sql;


namespace Lorvomex.Reports.SqlQueryEditor.Implementations
{
  public class ConnectionStorageService : IConnectionStorageService
  {
    private const string LORVOMEX_CONNECTION_NAME = "Baza danych Lorvomex";
    private Dictionary<string, SqlDataConnection> _connections;

    public ConnectionStorageService(IConnectionStringProvider connectionStringProvider)
    {
      // Checked before SetupConnections so the provider is never dereferenced when null.
      if (connectionStringProvider == null)
      {
        throw new ArgumentNullException(nameof(connectionStringProvider));
      }
      SetupConnections(connectionStringProvider);
    }

    private void SetupConnections(IConnectionStringProvider connectionStringProvider)
    {
      SqlConnectionStringBuilder connectionStringBuilder = new SqlConnectionStringBuilder(connectionStringProvider.AdministrationConnectionString);
      _connections = new Dictionary<string, SqlDataConnection>();
      // Integrated Security in the connection string selects Windows authentication; otherwise the
      // string's user ID and password are used with SQL Server authentication.
      var dataConnection = new LorvomexSqlDataConnection(
          name: LORVOMEX_CONNECTION_NAME,
          connectionParameters: new MsSqlConnectionParameters(
              serverName: connectionStringBuilder.DataSource,
              databaseName: connectionStringBuilder.InitialCatalog,
              userName: connectionStringBuilder.UserID,
              password: connectionStringBuilder.Password,
              authorizationType: connectionStringBuilder.IntegratedSecurity ? MsSqlAuthorizationType.Windows : MsSqlAuthorizationType.SqlServer)
      );

      _connections.Add(key: LORVOMEX_CONNECTION_NAME, value: dataConnection);
    }

    /// <summary>
    /// Always false, so callers are told that connections cannot be saved through this service.
    /// </summary>
    public bool CanSaveConnection => false;

    public bool Contains(string connectionName)
    {
      return _connections.ContainsKey(connectionName);
    }

    public IEnumerable<SqlDataConnection> GetConnections()
    {
      return _connections.Values;
    }

    public void SaveConnection(string connectionName, IDataConnection connection, bool saveCredentials)
    {
    }
  }



  /// <summary>
  /// Exposes the base connection's Name through an explicit INamedItem implementation; reads and
  /// writes both go to SqlDataConnection.Name.
  /// </summary>
  class LorvomexSqlDataConnection : SqlDataConnection, INamedItem
  {

    public LorvomexSqlDataConnection(string name, DataConnectionParametersBase connectionParameters)
      : base(name, connectionParameters)
    {
    }

    string INamedItem.Name { get => Name; set => Name = value; }
  }
}
