/*
 * Shows the view model's HtmlString in a web view inside an alert dialog with a single OK button.
 */
using Android.OS;
using Android.Webkit;
using Android.Widget;

using AndroidX.AppCompat.App;

using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Generic;

using MvvmCross.Binding.BindingContext;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Generic {
    public class WebViewDialogFragment : BaseDialogFragment<WebViewModalViewModel> {

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Bundle savedInstanceState) {

            var view = base.OnCreateView(inflater, container, savedInstanceState);
            var bindingSet = this.SetBinding<WebViewDialogFragment, WebViewModalViewModel>();
            bindingSet.Apply();
            return view;
        }
        /// <summary>
        /// The base dialog is created but discarded; the returned dialog is built here instead.
        /// </summary>
        public override Android.App.Dialog OnCreateDialog(Bundle savedState) {
            base.OnCreateDialog(savedState);

            var wv = new WebView(Context);

            // The HTML is read once, when the dialog is created, so later changes to HtmlString
            // are not shown.
            wv.LoadData(ViewModel.HtmlString, "text/html", "utf-8");

            var builder = new AlertDialog.Builder(Context);

            builder.SetView(wv);
            // The handler does nothing; the alert dialog closes by itself when the positive button
            // is pressed.
            builder.SetPositiveButton("OK", (sender, e) => {

            });

            return builder.Create();
        }

    }
}
