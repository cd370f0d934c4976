/*
 * Exposes a SQL Server connection with its current transaction; disposable.
 */
using System;
using System.Data.SqlClient;

namespace Lorvomex.Reports.SqlQueryEditor.Interfaces
{
    public interface IConnectionContainer : IDisposable
    {
        SqlConnection SqlConnection { get; }
        SqlTransaction SqlTransaction { get; }
    }
}
