using System;

namespace Galvifen.Freedom7.Mobile.Services.Exceptions
{
    /// <summary>
    /// The request got no response from the server (no connection, timeout).
    /// </summary>
    public class TransportException : ServerResponseErrorException
    {
        public TransportException(string message, Uri uri, string action) : base(message, null, uri, action)
        {
        }
    }

    /// <summary>
    /// What Assert checks an exception for. Empty: it has no message to show.
    /// </summary>
    public enum ApplicationExceptionAssert
    {
        Empty
    }

    public static class ApplicationExceptionAssertExtensions
    {
        public static bool Assert(this Exception ex, ApplicationExceptionAssert assert)
        {
            return assert == ApplicationExceptionAssert.Empty && string.IsNullOrWhiteSpace(ex.Message);
        }
    }
}
