/*
 * Presents a query's DataSet result under the given report name.
 */
using System.Data;

namespace Lorvomex.Reports.SqlQueryEditor.Interfaces
{
    public interface IReportVisualisation
    {
        void Show(DataSet dataSet, string reportName);
    }
}
