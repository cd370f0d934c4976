// Stand-in for the ERP host's interfaces and the maker's tracing, which this project only consumes:
// the host hands in the implementations; tracing is written to System.Diagnostics.Trace.
using System;
using System.Diagnostics;

namespace Sage.PL.Database.Interfaces
{
    public interface IConnectionStringProvider
    {
        string AdministrationConnectionString { get; }
    }
}

namespace Sage.PL.Users.Interfaces.Services
{
    public interface IPermissionsManager
    {
        bool VerifyAccess(string permissionGuid);
    }
}

namespace Lorvomex.Common.Defs.Tracing
{
    public static class FTrace
    {
        public static void TraceError(string message, string category, Exception exception = null)
        {
            Trace.TraceError("{0}: {1}", category, message);
        }
    }
}
