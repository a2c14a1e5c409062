using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Utility
{
    /// <summary>
    /// The view models of the screens on display (see BaseFragment), oldest first.
    /// </summary>
    public static class ViewModelManager
    {
        public static readonly List<IMvxViewModel> _openedViewModels = new List<IMvxViewModel>();

        /// <summary>
        /// Closes every opened screen, newest first.
        /// </summary>
        public static async Task CloseAllOpenedViewModels()
        {
            var navigationService = Mvx.IoCProvider.Resolve<IMvxNavigationService>();
            foreach (var viewModel in _openedViewModels.AsEnumerable().Reverse().ToList())
            {
                await navigationService.Close(viewModel);
            }
            _openedViewModels.Clear();
        }
    }
}
