/*
 * Runs one text SQL command through a SqlDataAdapter on the connection and transaction held by an
 * IConnectionContainer. It returns the filled DataSet, or null after tracing any exception.
 */
using Lorvomex.Common.Defs.Tracing;
using Lorvomex.Reports.SqlQueryEditor.Interfaces;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace Lorvomex.Reports.SqlQueryEditor.DAL;
public class BaseDataAdapter
{
    protected readonly IConnectionContainer _connectionContainer;

    public BaseDataAdapter(IConnectionContainer connectionContainer)
    {
        _connectionContainer = connectionContainer;
    }

    public DataSet executeCommand(string commandText, IEnumerable<SqlParameter> parameters)
    {
        try
        {
            // The select command is put in the container's current transaction, which may be null.
            // With ConnectionContainer, reading SqlConnection opens a new connection when the held
            // one is null or not open.
            using var adapter = new SqlDataAdapter(commandText, _connectionContainer.SqlConnection)
            {
                SelectCommand =
                {
                    CommandType = CommandType.Text,
                    Transaction = _connectionContainer.SqlTransaction
                }
            };

            // Null parameters run the text without any.
            if (parameters != null)
            {
                foreach (var parameter in parameters)
                {
                    adapter.SelectCommand.Parameters.Add(parameter);
                }
            }

            var dataSet = new DataSet();
            adapter.Fill(dataSet);

            return dataSet;
        }
        catch (Exception ex)
        {
            FTrace.TraceError(ex.ToString(), "Raporty SQL", ex);
            // Callers must treat null as failure, since the exception does not reach them;
            // RunReport shows nothing in that case.
            return null;
        }
    }
}
