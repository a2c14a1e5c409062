/*
 * Shows a single e-mail: it titles the activity, makes the WebView transparent, tints the
 * attachment icon grey and applies the base bindings. The HTML body is loaded only when the view
 * model reports DataLoaded. The PropertyChanged subscription exists only between OnResume and
 * OnPause, so a load that finishes while paused is handled by the check in OnResume. OnDataLoaded
 * turns off JavaScript and file access before loading the body.
 */
using Android.Content;
using Android.OS;
using Android.Widget;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Communications;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views.Fragments;
using Android.Views;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Android.Webkit;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using AndroidX.Core.Content;
using AndroidX.Core.Content.Resources;
using AndroidX.VectorDrawable.Graphics.Drawable;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Communication
{
    [MvxFragmentPresentation(typeof(MainDroidViewModel), Resource.Id.frameLayoutContainer, true)]
	[Android.Runtime.Register("galvifen.freedom7.mobile.droid.fragments.communication.CorrespondenceEmailFragment")]
	public class CorrespondenceEmailFragment : BaseFragment<CorrespondenceEmailViewModel>
	{
		/// <summary>
		/// Set in OnCreateView and read by OnDataLoaded, which only runs after the view exists.
		/// </summary>
		WebView _bodyView;
		
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var view = base.OnCreateView(inflater, container, savedInstanceState);
			Activity.Title = ViewModel.Title;
			_bodyView = view.FindViewById<WebView>(Resource.Id.webView);
			// Transparent so the layout's background shows behind the HTML.
			_bodyView.SetBackgroundColor(Color.Transparent);

			var set = this.SetBinding<CorrespondenceEmailFragment, CorrespondenceEmailViewModel>();
			set.Apply();

			var attachmentIcon = view.FindViewById<ImageView>(Resource.Id.iv_attachment);
			var drawable = VectorDrawableCompat.Create(attachmentIcon.Context.Resources, Resource.Drawable.ic_attachment, null);
			var color = new Color(ResourcesCompat.GetColor(attachmentIcon.Context.Resources, Resource.Color.icon_grey_400, null));
			// SrcAtop draws the grey only where the icon has pixels, so the icon keeps its shape
			// and transparency.
			var filter = new PorterDuffColorFilter(color, PorterDuff.Mode.SrcAtop);
			drawable.SetColorFilter(filter);
			attachmentIcon.SetImageDrawable(drawable);

			return view;
		}

		public override void OnResume()
		{
			base.OnResume();
			// Balanced by the removal in OnPause, so a pause and resume never adds a second
			// handler.
			ViewModel.PropertyChanged += ViewModel_PropertyChanged;
			// An e-mail that loaded before the screen resumed is shown now.
			if (ViewModel.DataLoaded)
			{
				OnDataLoaded();
			}
		}

		public override void OnPause()
		{
			base.OnPause();
			ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
		}

		private void ViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// Every other property change is ignored.
			if (e.PropertyName == nameof(ViewModel.DataLoaded))
			{
				OnDataLoaded();
			}
		}
		
		private void OnDataLoaded()
		{
			// The settings are applied before loading, so the body is rendered under them.
			_bodyView.Settings.JavaScriptEnabled = false;
			_bodyView.Settings.AllowFileAccess = false;
			// The body string is loaded directly as UTF-8 HTML rather than fetched.
			_bodyView.LoadDataWithBaseURL("", ViewModel.Body, "text/html", "UTF-8", "");
		}

		protected override int FragmentId => Resource.Layout.fragment_email;
	}
}
