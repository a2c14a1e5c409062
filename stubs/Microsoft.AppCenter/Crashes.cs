// Stand-in for Microsoft.AppCenter.Crashes: TrackError writes the error to the log and sends nothing; no crash
// of a last session is ever known.
using System;
using System.Threading.Tasks;

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        public static void TrackError(Exception exception)
        {
            Console.WriteLine("[Crashes] " + exception.GetType().Name + ": " + exception.Message);
        }

        public static Task<bool> HasCrashedInLastSessionAsync() => Task.FromResult(false);

        public static Task<ErrorReport> GetLastSessionCrashReportAsync() => Task.FromResult<ErrorReport>(null);
    }

    public class ErrorReport
    {
        public string Id { get; }

        public string StackTrace { get; }

        public AndroidErrorDetails AndroidDetails { get; }
    }

    public class AndroidErrorDetails
    {
        public string StackTrace { get; }

        public string ThreadName { get; }
    }
}
