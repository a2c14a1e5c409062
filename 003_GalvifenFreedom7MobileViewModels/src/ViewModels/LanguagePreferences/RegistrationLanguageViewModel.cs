/*
 * Language picker for registration; its Prepare turns on ApplyOnSelection.
 */
namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.LanguagePreferences
{
    public class RegistrationLanguageViewModel : LanguagePreferencesViewModel
    {
        public override void Prepare()
        {
            ApplyOnSelection = true;
        }
    }
}
