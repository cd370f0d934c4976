/*
 * Fixed GUIDs that identify two permissions, one to modify reports and one to execute them.
 */
using System;

namespace Lorvomex.Reports.SqlQueryEditor.WinForms.Constants
{
    public static class ReportPermissionGuids
    {
        public static readonly Guid ModifyReportGuid = new Guid("e1519176-f636-4ccd-b890-f57b851d03ca");
        public static readonly Guid ExecuteReportGuid = new Guid("9174d1a0-b1d3-45e5-a7d1-8d44707853bd");
    }
}
