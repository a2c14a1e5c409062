/*
 * Shows a single receipt image. Unlike the other screens it derives from MvxFragment directly and
 * returns a view built with BindingInflate, so the layout's bindings resolve against
 * ReceiptImageViewModel.
 */
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Receipts;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views.Fragments;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Receipts
{
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.receipts.ReceiptImageFragment")]
    public class ReceiptImageFragment : MvxFragment<ReceiptImageViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var result = base.OnCreateView(inflater, container, savedInstanceState);
            // Passing null as the parent inflates the layout without attaching it, and the
            // returned view becomes the fragment's content.
            return this.BindingInflate(Resource.Layout.fragment_receipt_image, null);
        }
    }
}
