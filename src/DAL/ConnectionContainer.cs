/*
 * Holds one lazily opened SqlConnection built from the administration connection string, plus a
 * transaction that BeginScope may start on it. Data adapters read both properties to run their
 * commands, and CloseConnection or Dispose tears both down. Callers only read SqlConnection;
 * opening happens inside the getter, not in the constructor.
 */
using Sage.PL.Database.Interfaces;
using Lorvomex.Reports.SqlQueryEditor.Interfaces;
using System;
using System.Data;
using System.Data.SqlClient;

namespace Lorvomex.Reports.SqlQueryEditor.DAL
{
    public class ConnectionContainer : IConnectionContainer, IDisposable
    {
        private string _connectionString;
        private SqlConnection _sqlConnection;

        public ConnectionContainer(IConnectionStringProvider connectionStringProvider)
        {
            if (connectionStringProvider == null)
                throw new ArgumentNullException(nameof(connectionStringProvider));

            ConnectionString = connectionStringProvider.AdministrationConnectionString;
        }

        public SqlConnection SqlConnection
        {
            get
            {
                // The connection is opened on first read. Any state other than Open, such as
                // Closed or Broken, makes the getter build and open a new connection from
                // ConnectionString.
                if (_sqlConnection == null || _sqlConnection.State != ConnectionState.Open)
                {
                    _sqlConnection = new SqlConnection(ConnectionString);
                    _sqlConnection.Open();
                }

                return _sqlConnection;
            }
        }

        public SqlTransaction SqlTransaction { get; private set; }

        public string ConnectionString
        {
            get { return _connectionString; }
            set { _connectionString = value; }
        }

        /// <summary>
        /// The transaction is begun through the SqlConnection getter, so calling this opens the
        /// connection first if needed. The stored transaction is replaced by the new one.
        /// </summary>
        public SqlTransaction BeginScope(IsolationLevel isolationLevel, string name)
        {
            SqlTransaction = SqlConnection.BeginTransaction(isolationLevel, name);
            return SqlTransaction;
        }

        public void CloseConnection()
        {
            // An open transaction is rolled back, not committed, when the connection is closed, so
            // uncommitted work is lost; a committed or rolled back one has no connection left.
            if (SqlTransaction?.Connection != null)
                SqlTransaction.Rollback();
            // The transaction is disposed before the connection it belongs to is closed; every
            // step uses null checks, so this runs even if nothing was ever opened.
            SqlTransaction?.Dispose();
            _sqlConnection?.Close();
            _sqlConnection?.Dispose();
        }

        public void Dispose() => CloseConnection();
    }
}
