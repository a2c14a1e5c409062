/*
 * Maps a session status string to localized text by looking up a resource key; it is a plain class
 * with a Convert method, not an MvvmCross binding converter.
 */
using MvvmCross.Localization;
using System;

namespace Galvifen.Freedom7.Mobile.ViewModels.Converters
{
    public class SessionStatusToStringConverter
    {
        public IMvxLanguageBinder TextSource => new MvxLanguageBinder(null, null);

        public string Convert(string status)
        {
            // Matching is case-sensitive; "New" and "Confirmed" share the CONFIRMED key, and null
            // or any other text falls to the unknown-status key.
            switch (status)
            {
				case "New":
				case "Confirmed":
					return TextSource.GetText("CONFIRMED");
                case "Cancelled":
                    return TextSource.GetText("CANCELLED");
                case "Completed":
                    return TextSource.GetText("COMPLETED");
                case "Incomplete":
                    return TextSource.GetText("INCOMPLETE");
				default:
                    return TextSource.GetText("STATUS_UNKOWN");
            }
        }
    }
}
