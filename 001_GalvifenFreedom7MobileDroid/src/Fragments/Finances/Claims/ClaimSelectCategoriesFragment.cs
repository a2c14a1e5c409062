using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims
{
    /// <summary>
    /// The expense category of the claim being edited, chosen from the list.
    /// </summary>
    [MvxFragmentPresentation(typeof(MainDroidViewModel), Resource.Id.content_frame, true)]
    public class ClaimSelectCategoriesFragment : BaseFragment<ClaimSelectCategoriesViewModel>
    {
        protected override int FragmentId => Resource.Layout.fragment_claim_select_categories;
    }
}
