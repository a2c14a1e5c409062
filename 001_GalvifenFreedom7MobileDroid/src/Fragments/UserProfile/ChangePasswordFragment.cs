/*
 * Lets the user change their password through bound fields and one options-menu item. That item
 * comes from the edit-button menu resource, and its title is replaced with the view model's
 * ChangeLabel. Choosing it runs the view model's Change command, and the item is still passed on
 * to the base handler afterwards. OnResume and OnStop add nothing beyond their base calls.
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
    [global::Android.Runtime.Register("galvifen.freedom7.mobile.droid.fragments.userprofile.ChangePasswordFragment")]
    public class ChangePasswordFragment : BaseFragment<ChangePasswordViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            ((Activity)Activity).Title = ViewModel.Title;
            HasOptionsMenu = true;

            var view = base.OnCreateView(inflater, container, savedInstanceState);

            var set = this.SetBinding<ChangePasswordFragment, ChangePasswordViewModel>();
            set.Apply();

            return view;
        }

        protected override int FragmentId => Resource.Layout.change_password_fragment;

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.menu_edit_button, menu);
            // GetItem(0) relies on the edit button being the first item in menu_edit_button. The
            // null check only guards the title call.
            var editButton = menu.GetItem(0);
            // ChangeLabel is read once, when the menu is built, so a later change is not shown
            // until the menu is created again.
            editButton?.SetTitle(ViewModel.ChangeLabel);

            base.OnCreateOptionsMenu(menu, inflater);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.header_edit_button:
                    {
                        ViewModel.Change.Execute(ViewModel);
                        // Break rather than return, so the base handler also sees the tap and its
                        // return value is used.
                        break;
                    }
            }

            return base.OnOptionsItemSelected(item);
        }

        public override void OnResume()
        {
            base.OnResume();
        }

        public override void OnStop()
        {
            base.OnStop();
        }
    }
}
