/*
 * Shows claim comments in either a read-only or an editable layout, chosen by IsReadOnly. It
 * offers a submit action only in the editable case, and that action runs the view model's
 * SaveCommand.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims
{
    [MvxFragmentPresentation(typeof(ViewModels.ViewModels.Main.Droid.MainDroidViewModel), Resource.Id.navigation_home, true)]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.ClaimCommentsFragment")]
    public class ClaimCommentsFragment : BaseFragment<ClaimCommentsViewModel>
    {
        public override global::Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // When IsReadOnly is true the fragment contributes no menu, so Android never calls
            // OnCreateOptionsMenu for it and the submit handler is unreachable.
            HasOptionsMenu = !ViewModel.IsReadOnly;

            Activity.Title = ViewModel.Title;

            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        /// <summary>
        /// The layout is chosen from the same flag as HasOptionsMenu, so the read-only layout never
        /// comes with a submit item.
        /// </summary>
        protected override int FragmentId => ViewModel.IsReadOnly
            ? Resource.Layout.view_fragment_comments_read_only
            : Resource.Layout.view_fragment_comments_edit;

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.menu_submit, menu);

            base.OnCreateOptionsMenu(menu, inflater);
        }

        public override bool OnOptionsItemSelected(global::Android.Views.IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.navigation_submit:
                    // The view model itself is passed as the command parameter. Returning true
                    // marks the item handled, so the base handler is skipped.
                    ViewModel.SaveCommand.Execute(ViewModel);
                    return true;
            }

            return base.OnOptionsItemSelected(item);
        }
    }
}
