// Stand-in for Microsoft.AppCenter.Analytics: TrackEvent writes the event name to the log and sends nothing.
using System;
using System.Collections.Generic;

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            Console.WriteLine("[Analytics] " + name);
        }
    }
}
