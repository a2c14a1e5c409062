using Android.OS;
using Android.Runtime;
using Android.Views;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Shared;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Dialogs
{
    /// <summary>
    /// A questionnaire question's help, shown as a dialog over the questionnaire until it is closed.
    /// </summary>
    [Register("galvifen.freedom7.mobile.droid.fragments.dialogs.PRATooltipFragment")]
    public class PRATooltipFragment : BaseDialogFragment<PRATooltipViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            return this.BindingInflate(Resource.Layout.fragment_pra_tooltip, null);
        }
    }
}
