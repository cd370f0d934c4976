// Stand-in for the DevExpress data-access library: connection parameters, the data source with its
// queries and their XML form, and expression parameters, on ADO.NET's SqlClient and System.Data.
using DevExpress.DataAccess.ConnectionParameters;
using DevExpress.DataAccess.Native.Sql.ConnectionProviders;
using DevExpress.DataAccess.Wizard.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace DevExpress.DataAccess
{
    public class Expression
    {
        public Expression(string expressionString, Type resultType)
        {
            ExpressionString = expressionString;
            ResultType = resultType;
        }

        public string ExpressionString { get; set; }
        public Type ResultType { get; set; }
    }
}

namespace DevExpress.DataAccess.ConnectionParameters
{
    public enum MsSqlAuthorizationType { Windows, SqlServer }

    public abstract class DataConnectionParametersBase { }

    public class MsSqlConnectionParameters : DataConnectionParametersBase
    {
        public MsSqlConnectionParameters(string serverName, string databaseName, string userName, string password,
            MsSqlAuthorizationType authorizationType)
        {
            ServerName = serverName;
            DatabaseName = databaseName;
            UserName = userName;
            Password = password;
            AuthorizationType = authorizationType;
        }

        public string ServerName { get; set; }
        public string DatabaseName { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public MsSqlAuthorizationType AuthorizationType { get; set; }
    }
}

namespace DevExpress.DataAccess.Native
{
    public interface INamedItem
    {
        string Name { get; set; }
    }
}

namespace DevExpress.DataAccess.Native.Sql.ConnectionProviders
{
    public static class MsSqlConnectionProvider
    {
        public static SqlConnection CreateConnection(DataConnectionParametersBase connectionParameters)
        {
            var parameters = (MsSqlConnectionParameters)connectionParameters;
            var builder = new SqlConnectionStringBuilder { DataSource = parameters.ServerName, InitialCatalog = parameters.DatabaseName };
            if (parameters.AuthorizationType == MsSqlAuthorizationType.Windows)
            {
                builder.IntegratedSecurity = true;
            }
            else
            {
                builder.UserID = parameters.UserName;
                builder.Password = parameters.Password;
            }
            return new SqlConnection(builder.ConnectionString);
        }
    }
}

namespace DevExpress.DataAccess.Native.Sql
{
    public static class ParametersEvaluator
    {
        /// <summary>
        /// Evaluates the expression with System.Data's expression engine; "?name" stands for the value
        /// of the query's parameter of that name.
        /// </summary>
        public static object EvaluateExpression(Expression expression, IEnumerable<DevExpress.DataAccess.Sql.QueryParameter> parameters)
        {
            var table = new DataTable();
            var values = new List<object>();
            foreach (var parameter in parameters.Where(p => !(p.Value is Expression)))
            {
                table.Columns.Add(parameter.Name, parameter.Type);
                values.Add(parameter.Value ?? DBNull.Value);
            }
            var result = table.Columns.Add("?", expression.ResultType, Regex.Replace(expression.ExpressionString, @"\?(\w+)", "[$1]"));
            return table.Rows.Add(values.ToArray())[result];
        }
    }
}

namespace DevExpress.DataAccess.Wizard.Model
{
    public interface IDataConnection
    {
        string Name { get; }
    }
}

namespace DevExpress.DataAccess.Wizard.Services
{
    public interface IConnectionStorageService
    {
        bool CanSaveConnection { get; }
        bool Contains(string connectionName);
        IEnumerable<Sql.SqlDataConnection> GetConnections();
        void SaveConnection(string connectionName, IDataConnection connection, bool saveCredentials);
    }
}

namespace DevExpress.DataAccess.Sql
{
    public class SqlExecutionException : Exception
    {
        public SqlExecutionException(string message, Exception innerException) : base(message, innerException) { }
    }

    public class DBSchema { }

    public class QueryParameter
    {
        public QueryParameter(string name, Type type, object value)
        {
            Name = name;
            Type = type;
            Value = value;
        }

        public string Name { get; set; }
        public Type Type { get; set; }
        public object Value { get; set; }
    }

    public abstract class SqlQuery
    {
        public string Name { get; set; }
        public List<QueryParameter> Parameters { get; } = new List<QueryParameter>();
        public SqlDataSource DataSource { get; internal set; }
    }

    public class CustomSqlQuery : SqlQuery
    {
        public string Sql { get; set; }
    }

    /// <summary>A query built from tables and columns; the stand-in query builder makes custom SQL only.</summary>
    public class SelectQuery : SqlQuery
    {
        /// <summary>
        /// Always throws in this stub, whereas DevExpress's GetSql returns the SELECT statement
        /// generated for the given schema.
        /// </summary>
        public string GetSql(DBSchema schema) => throw new NotSupportedException();
    }

    public class SqlDataConnection : IDataConnection, IDisposable
    {
        private SqlConnection _connection;

        public SqlDataConnection(string name, DataConnectionParametersBase connectionParameters)
        {
            Name = name;
            ConnectionParameters = connectionParameters;
        }

        public string Name { get; set; }
        public DataConnectionParametersBase ConnectionParameters { get; set; }

        public void Open()
        {
            _connection ??= MsSqlConnectionProvider.CreateConnection(ConnectionParameters);
            _connection.Open();
        }

        /// <summary>
        /// Returns an empty schema without contacting the server, whereas DevExpress loads the
        /// database's tables and views.
        /// </summary>
        public DBSchema GetDBSchema() => new DBSchema();

        public void Dispose() => _connection?.Dispose();
    }

    public class QueryCollection : Collection<SqlQuery>
    {
        private readonly SqlDataSource _owner;
        internal QueryCollection(SqlDataSource owner) { _owner = owner; }

        protected override void InsertItem(int index, SqlQuery item)
        {
            item.DataSource = _owner;
            base.InsertItem(index, item);
        }
    }

    public class SqlDataSource : IDisposable
    {
        public SqlDataSource() { Queries = new QueryCollection(this); }

        public SqlDataSource(DataConnectionParametersBase connectionParameters) : this()
        {
            ConnectionParameters = connectionParameters;
            Connection = new SqlDataConnection("", connectionParameters);
        }

        public DataConnectionParametersBase ConnectionParameters { get; }
        public SqlDataConnection Connection { get; }
        public QueryCollection Queries { get; }

        /// <summary>Each custom SQL query with its parameters: name, type, and value or expression.</summary>
        public XElement SaveToXml() =>
            new XElement("SqlDataSource", Queries.Cast<CustomSqlQuery>().Select(query =>
                new XElement("Query", new XAttribute("Name", query.Name ?? ""),
                    query.Parameters.Select(p => new XElement("Parameter",
                        new XAttribute("Name", p.Name), new XAttribute("Type", p.Type.FullName),
                        p.Value is Expression e
                            ? new object[] { new XAttribute("Expression", true), e.ExpressionString }
                            : (object)(p.Value == null ? null : Convert.ToString(p.Value, CultureInfo.InvariantCulture)))),
                    new XElement("Sql", query.Sql))));

        /// <summary>
        /// Reads only the Query elements and leaves the connection as it is, whereas DevExpress's
        /// LoadFromXml also restores the connection.
        /// </summary>
        public void LoadFromXml(XElement element)
        {
            Queries.Clear();
            foreach (var queryElement in element.Elements("Query"))
            {
                var query = new CustomSqlQuery { Name = (string)queryElement.Attribute("Name"), Sql = (string)queryElement.Element("Sql") };
                foreach (var p in queryElement.Elements("Parameter"))
                {
                    var type = Type.GetType((string)p.Attribute("Type"));
                    object value = (bool?)p.Attribute("Expression") == true
                        ? new Expression(p.Value, type)
                        : p.IsEmpty ? null : Convert.ChangeType(p.Value, type, CultureInfo.InvariantCulture);
                    query.Parameters.Add(new QueryParameter((string)p.Attribute("Name"), type, value));
                }
                Queries.Add(query);
            }
        }

        public void Dispose() => Connection?.Dispose();
    }
}
