// Stand-in for Microsoft.AppCenter: Start records the call in the log; nothing is sent anywhere.
using System;

namespace Microsoft.AppCenter
{
    public enum LogLevel
    {
        Debug
    }

    public static class AppCenter
    {
        public static LogLevel LogLevel { get; set; }

        public static void Start(string appSecret, params Type[] services)
        {
            Console.WriteLine("[AppCenter] Start");
        }
    }
}
