/*
 * Exposes the localized Google Maps disclaimer text, under the same key that DestinationViewModel
 * uses, for its own view.
 */
using Galvifen.Freedom7.Mobile.ViewModels.Utility;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Destination
{
    public class DisclaimerViewModel : BaseViewModel
    {
        public string Disclaimer
        {
            get
            {
                return TextSource.GetText("DESTINATION_GOOGLEMAPDISCLAIMER");
            }
        }

        public DisclaimerViewModel()
        {

        }
    }
}
