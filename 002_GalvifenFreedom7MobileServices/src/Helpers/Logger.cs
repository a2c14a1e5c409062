using System;
using Microsoft.AppCenter.Crashes;

namespace Galvifen.Freedom7.Mobile.Services
{
    /// <summary>
    /// The app's error log: errors go to the crash reporter.
    /// </summary>
    public class Logger
    {
        public static Logger Instance { get; } = new Logger();

        public void Error(Exception exception)
        {
            Crashes.TrackError(exception);
        }
    }
}
