/*
 * Shows the details of one advance in the main activity's content frame and adds it to the back
 * stack. The options menu is shaped by the advance's status and is rebuilt when the view model
 * raises "DataLoaded". Edit and Delete menu items forward to the view model's commands. The
 * PropertyChanged handler is attached in OnCreateView and detached in OnStop.
 */
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Advances;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using Plugin.CurrentActivity;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Android.Views;
using Android.App;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Advances
{
    [MvxFragmentPresentation(
        typeof(MainDroidViewModel),
        Resource.Id.content_frame,
        AddToBackStack = true
    )]
    public class AdvanceDetailsFragment : BaseFragment<AdvanceDetailsViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            // Must be set, or the system never calls OnCreateOptionsMenu for this fragment.
            HasOptionsMenu = true;

            // The title is read once at creation, so later changes to Title do not reach the
            // activity here.
            Activity.Title = ViewModel.Title;
            ViewModel.PropertyChanged += ViewModel_PropertyChanged;

            var set = this.SetBinding<AdvanceDetailsFragment, AdvanceDetailsViewModel>();
            set.Apply();

            return view;
        }

        private void ViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch(e.PropertyName)
            {
                // Invalidating the menu makes Android call OnCreateOptionsMenu again. The Edit and
                // Delete items then reflect the status of the advance that has just been loaded.
                case "DataLoaded":
                    CrossCurrentActivity.Current.Activity.InvalidateOptionsMenu();
                    break;
            }
        }

        public override void OnStop()
        {
            base.OnStop();
            ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.detail_list, menu);

            // With no AdvanceDto yet, the inflated menu keeps both items until the rebuild after
            // DataLoaded. Example: a Rejected advance loses Delete but keeps Edit, while a Draft
            // advance keeps both.
            if (ViewModel.AdvanceDto != null)
            {
                // Delete is offered only while the advance is Draft.
                if (ViewModel.AdvanceDto.Status != Services.DTO.Finance.Advances.AdvanceStatus.Draft)
                {
                    menu.RemoveItem(Resource.Id.menu_delete);
                }
                // Edit is offered for Draft or Rejected advances; every other status hides
                // it.
                if (ViewModel.AdvanceDto.Status != Services.DTO.Finance.Advances.AdvanceStatus.Draft && ViewModel.AdvanceDto.Status != Services.DTO.Finance.Advances.AdvanceStatus.Rejected)
                {
                    menu.RemoveItem(Resource.Id.menu_edit);
                }
            }

            base.OnCreateOptionsMenu(menu, inflater);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.menu_edit:
                    ViewModel.EditCommand.Execute();
                    break;
                case Resource.Id.menu_delete:
                    ViewModel.DeleteAdvanceCommand.Execute();
                    break;
            }
            // Returns true for every id, so any selection, including ones not matched above, is
            // reported as consumed.
            return true;
        }

        protected override int FragmentId { get { return Resource.Layout.fragment_advance_details; } }
    }
}
