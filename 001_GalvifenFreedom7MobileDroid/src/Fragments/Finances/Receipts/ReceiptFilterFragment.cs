/*
 * Shows the receipt filter screen, titled from its view model, with a toolbar menu whose save and
 * reset items run the view model's SubmitCommand and ResetFilterCommand.
 */
#region

using Android.OS;
using Android.Runtime;
using Android.Views;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Receipts;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using MvvmCross.Platforms.Android.Presenters.Attributes;

#endregion

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Receipts
{
    [MvxFragmentPresentation(typeof(MainDroidViewModel), Resource.Id.content_frame, true)]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.receipts.ReceiptFilterFragment")]
    public class ReceiptFilterFragment : BaseFragment<ReceiptFilterViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Set before inflation so the framework calls this fragment's menu callbacks.
            HasOptionsMenu = true;

            var activity = Activity as Android.App.Activity;
            // The activity title is replaced with the filter screen's title each time the view is
            // created.
            activity.Title = ViewModel.Title;

            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        protected override int FragmentId => Resource.Layout.fragment_receipt_filter;

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.categories_menu, menu);

            base.OnCreateOptionsMenu(menu, inflater);
        }

        /// <summary>
        /// Both commands receive the view model itself as their parameter. Handled items return
        /// true, and any other item goes to the base class.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.action_save:
                    ViewModel.SubmitCommand.Execute(ViewModel);
                    return true;
                case Resource.Id.action_reset_filter:
                    ViewModel.ResetFilterCommand.Execute(ViewModel);

                    return true;
                default:
                    return base.OnOptionsItemSelected(item);
            }
        }
    }
}
