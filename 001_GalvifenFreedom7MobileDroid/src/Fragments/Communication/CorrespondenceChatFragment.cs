/*
 * Shows a correspondence chat screen in the main activity's frame container, enables its options
 * menu, titles the activity from the view model and applies the base SetBinding set.
 */
using Android.Content;
using Android.OS;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Communications;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views.Fragments;
using Android.Views;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;


namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Communication
{
    /// <summary>
    /// Hosted in frameLayoutContainer under MainDroidViewModel's activity, and added to the back
    /// stack.
    /// </summary>
    [MvxFragmentPresentation(typeof(MainDroidViewModel), Resource.Id.frameLayoutContainer, true)]
	[Android.Runtime.Register("galvifen.freedom7.mobile.droid.fragments.communication.CorrespondenceChatFragment")]
	public class CorrespondenceChatFragment : BaseFragment<CorrespondenceChatViewModel>
	{
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var view = base.OnCreateView(inflater, container, savedInstanceState);
			HasOptionsMenu = true;
			// Runs after the base call, so ViewModel is already set.
			Activity.Title = ViewModel.Title;

			var set = this.SetBinding<CorrespondenceChatFragment, CorrespondenceChatViewModel>();
			set.Apply();

			return view;
		}

		/// <summary>
		/// The base class inflates this layout.
		/// </summary>
		protected override int FragmentId => Resource.Layout.fragment_chat;
	}
}
