/*
 * Converts between a DevExpress SqlQuery and the XML text kept in Report.Query, and turns that
 * text into SQL text plus ADO.NET parameters. Each method uses a short-lived SqlDataSource to save
 * or load the XML, so what SerializeReportToXML writes is the format both loaders parse. Only
 * GetSqlQueryFromReport takes connection parameters, because it opens the connection to read the
 * schema.
 */
using DevExpress.DataAccess;
using DevExpress.DataAccess.ConnectionParameters;
using DevExpress.DataAccess.Native.Sql;
using DevExpress.DataAccess.Sql;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Lorvomex.Reports.SqlQueryEditor.Models;
using System.Data.SqlClient;


namespace Lorvomex.Reports.SqlQueryEditor.Helpers
{
    public static class DXQueryHelper
    {

      public static string SerializeReportToXML(SqlQuery query)
      {
        using (var ds = new SqlDataSource())
        {
          ds.Queries.Add(query);
          return ds.SaveToXml().ToString();

        }
      }


      public static SqlQuery GetQueryFromReport(Report report)
      {
        using (var ds = new SqlDataSource())
        {
          ds.LoadFromXml(XElement.Parse(report.Query));
          // First throws InvalidOperationException if the XML holds no query.
          return ds.Queries.First();
        }
      }


     /// <summary>
      /// Gets sql query text and parameter collection from Report object.
      /// </summary>
      /// <param name="report">Report containing DevExpress Sql query.</param>
      /// <returns>All null if connection parameters are null, otherwise sql query text and parameter collection.</returns>
      public static (string, IEnumerable<SqlParameter>) GetSqlQueryFromReport(DataConnectionParametersBase connectionParams, Report report)
      {
        if (connectionParams != null)
        {
          using (var ds = new SqlDataSource(connectionParams))
          {
            ds.LoadFromXml(XElement.Parse(report.Query));

            // The open connection is what GetDBSchema reads below when a SelectQuery is turned
            // into SQL text.
            ds.Connection.Open();


            SqlQuery query = ds.Queries.FirstOrDefault();
            List<SqlParameter> parameters = new List<SqlParameter>();
            foreach (var queryParameter in query.Parameters)
            {
              // An Expression value is evaluated against the whole parameter collection, so it can
              // refer to the query's other parameters; plain values pass through unchanged.
              object value = queryParameter.Value is Expression expression
                ? ParametersEvaluator.EvaluateExpression(expression, query.Parameters)
                : queryParameter.Value;

              // A null value becomes DBNull.Value so the parameter is sent as SQL NULL.
              parameters.Add(new SqlParameter(queryParameter.Name, value ?? DBNull.Value));
            }

            if (query is SelectQuery selectQuery)
            {
              return (selectQuery.GetSql(ds.Connection.GetDBSchema()), parameters);
            }
            else if (query is CustomSqlQuery customSqlQuery)
            {
              return (customSqlQuery.Sql, parameters);
            }
          }
        }
        // Also reached when the first query is neither a SelectQuery nor a CustomSqlQuery.
        return (null, null);
      }
  }
}
