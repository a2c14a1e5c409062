/*
 * Language picker for the login menu; its Prepare turns on ApplyOnSelection.
 */
namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.LanguagePreferences
{
    public class LoginMenuLanguageViewModel : LanguagePreferencesViewModel
    {
        public override void Prepare()
        {
            ApplyOnSelection = true;
        }
    }
}
