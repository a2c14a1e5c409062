/*
 * Header name constants, a date pattern giving a day, the full month name, a comma and a
 * four-digit year, and a process-wide mutable IOS flag.
 */
namespace Galvifen.Freedom7.Mobile.Services.Constants
{
    public class ServiceConstants
    {
        public const string AuthorizationHeader = "Authorization";
        public const string AcceptLanguageHeader = "Accept-Language";
        public static bool IsIOS;
        public const string DateFormat = "dd MMMM, yyyy";
    }
}
