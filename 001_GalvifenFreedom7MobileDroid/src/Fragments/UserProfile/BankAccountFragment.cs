/*
 * Edits bank account details through bindings applied in OnCreateView, with a save item in the
 * options menu. Choosing save runs SaveBtnClickCommand with the view model as its parameter, and
 * the selection is consumed. The screen's title comes from the view model and is set before the
 * view is built.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.UserProfile;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.UserProfile
{
    [MvxFragmentPresentation(typeof(MainDroidViewModel), Resource.Id.content_frame, true, int.MinValue, int.MinValue, int.MinValue, int.MinValue, int.MinValue,
        null, false, null, "", MvxPopBackStack.Inclusive, false)]
    [global::Android.Runtime.Register("galvifen.freedom7.mobile.droid.fragments.userprofile.BankAccountFragment")]
    public class BankAccountFragment : BaseFragment<BankAccountViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            ((Activity)Activity).Title = ViewModel.Title;
            // HasOptionsMenu must be true for the save item to appear and for
            // OnOptionsItemSelected to be called.
            HasOptionsMenu = true;

            var view = base.OnCreateView(inflater, container, savedInstanceState);

            var set = this.SetBinding<BankAccountFragment, BankAccountViewModel>();
            set.Apply();

            return view;
        }

        protected override int FragmentId => Resource.Layout.bank_account_fragment;

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.menu_save_button, menu);
            base.OnCreateOptionsMenu(menu, inflater);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.header_save_button:
                    {
                        // Returning true stops the save tap here, unlike the change-email and
                        // change-password screens, which also pass their item to the base handler.
                        ViewModel.SaveBtnClickCommand.Execute(ViewModel);
                        return true;
                    }
            }
            return base.OnOptionsItemSelected(item);
        }
    }
}
