using Android.App;
using Android.Content.PM;
using Galvifen.Freedom7.Mobile.Droid.Activities.Common;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.PRA;

namespace Galvifen.Freedom7.Mobile.Droid.Activities.PRA
{
    /// <summary>
    /// The move's consent, shown after sign-in until it is accepted; the layout binds the text and
    /// both buttons.
    /// </summary>
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class AcknowledgementActivity : BaseActivity<AcknowledgementViewModel>
    {
        protected override int FragmentId => Resource.Layout.activity_acknowledgement;
    }
}
