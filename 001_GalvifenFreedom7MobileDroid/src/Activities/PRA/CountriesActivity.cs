using Android.App;
using Android.Content.PM;
using Galvifen.Freedom7.Mobile.Droid.Activities.Common;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Countries;

namespace Galvifen.Freedom7.Mobile.Droid.Activities.PRA
{
    /// <summary>
    /// The questionnaire's country list; picking a country, or cancelling, returns to the question.
    /// </summary>
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class CountriesActivity : BaseActivity<CountriesViewModel>
    {
        protected override int FragmentId => Resource.Layout.activity_countries;
    }
}
