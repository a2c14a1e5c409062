/*
 * Correspondence variant of the communication filter, hosted in the main activity's mainContainer
 * and added to the back stack; its title and its submit and reset commands all come from
 * CorrespondenceFilterViewModel, and Register fixes the Java class name Android sees.
 */
using Android.Runtime;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Communications;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using MvvmCross.Commands;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Communication
{
    /// <summary>
    /// The filter the correspondence list's filter button opens.
    /// </summary>
    [MvxFragmentPresentation(typeof(MainDroidViewModel), Resource.Id.mainContainer, true)]
    [Register("galvifen.freedom7.mobile.droid.fragments.communication.CorrespondenceFilterFragment")]
    public class CorrespondenceFilterFragment : CommunicationFilterFragment<CorrespondenceFilterViewModel>
    {
        /// <summary>
        /// Overrides the base's shared filter layout with a correspondence-specific one.
        /// </summary>
        protected override int FragmentId => Resource.Layout.fragment_correspondence_filter;

        protected override string Title => ViewModel.Title;

        protected override IMvxCommand SubmitCommand => ViewModel.SubmitCommand;

        protected override IMvxCommand ResetFilterCommand => ViewModel.ResetFilterCommand;
    }
}
