/*
 * Lets the user pick one receipt by file name from a single-choice list and submit that receipt's
 * id. The list and the save menu item are rebuilt whenever the view model raises a Receipts
 * change. The X-shaped Up button runs the cancel command.
 */
using System.ComponentModel;
using System.Linq;

using Android.OS;
using Android.Runtime;
using Android.Views;

using Android.Widget;

using AndroidX.AppCompat.App;

using Galvifen.Freedom7.Mobile.Droid.Activities.Dashboard;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.Constants;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Expenses;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;

using MvvmCross.Platforms.Android.Presenters.Attributes;

using Plugin.CurrentActivity;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Expenses;

[MvxFragmentPresentation(typeof(MainDroidViewModel), Resource.Id.content_frame, true)]
[Register("galvifen.freedom7.mobile.droid.fragments.finances.expenses.ExpenseSelectReceiptFragment")]
public class ExpenseSelectReceiptFragment : BaseFragment<ExpenseSelectReceiptViewModel>
{
    ListView _listView;
    ArrayAdapter _adapter;

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        var view = base.OnCreateView(inflater, container, savedInstanceState);

        _listView = view.FindViewById<ListView>(Resource.Id.list_view);
        // Single choice means CheckedItemPosition reports the one selected row, or -1 if none is
        // selected.
        _listView.ChoiceMode = ChoiceMode.Single;
        // Shows the text for this key when the list has no rows.
        AddEmptyListMessage(view, _listView, "EMPTY_RECEIPT_LIST_FOR_ADD");
        (this.Activity as MainActivity).SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_x_circle);
        Activity.Title = ViewModel.Title;
        // Detached again in OnDestroy.
        ViewModel.PropertyChanged += ViewModel_PropertyChanged;
        HasOptionsMenu = true;

        return view;
    }

    private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(ExpenseSelectReceiptViewModel.Receipts))
        {
            // Rows follow the order of Receipts, so a row's position is also its index in
            // Receipts, which the save handler depends on.
            _adapter = new ArrayAdapter(Activity, Android.Resource.Layout.SimpleListItemSingleChoice, ViewModel.Receipts.Select(s => s.FileName).ToList());
            _listView.Adapter = _adapter;
            // Rebuilding the menu lets OnCreateOptionsMenu show the save item now that receipts
            // exist.
            CrossCurrentActivity.Current.Activity.InvalidateOptionsMenu();
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
    }

    /// <summary>
    /// Asociate fragment to a layout
    /// </summary>
    protected override int FragmentId => Resource.Layout.fragment_expense_receipt_select;

    public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
    {
        inflater.Inflate(Resource.Menu.menu_save, menu);

        if (ViewModel.Receipts == null || ViewModel.Receipts.Count == 0)
        {
            // Save is hidden while there are no receipts to pick.
            menu.RemoveItem(Resource.Id.menu_save);
        }

        base.OnCreateOptionsMenu(menu, inflater);
    }

    public override bool OnOptionsItemSelected(IMenuItem item)
    {
        var id = item.ItemId;

        switch (id)
        {
            case Android.Resource.Id.Home:
                // The Up button, shown as the X icon, cancels the selection.
                ViewModel.CancelCommand.Execute(ViewModel);
                break;
            case Resource.Id.menu_save:
                // With no row checked, the save tap is handled but does nothing.
                if (_listView.CheckedItemPosition == -1)
                {
                    return true;
                }
                // Checked position 2 selects Receipts[2], the third receipt.
                var receipt = ViewModel.Receipts[_listView.CheckedItemPosition];
                ViewModel.SubmitCommand.Execute(receipt.ReceiptId);
                break;
        }
        return true;
    }
}
