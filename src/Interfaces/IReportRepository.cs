/*
 * Contract for storing Report objects: list them, add new ones, and update or remove existing
 * ones.
 */
using Lorvomex.Reports.SqlQueryEditor.Models;
using System.Collections.Generic;

namespace Lorvomex.Reports.SqlQueryEditor.Interfaces
{
    public interface IReportRepository
    {
        void Add(Report report);
        IList<Report> GetList();
        void Remove(Report report);
        void Update(Report report);
    }
}
