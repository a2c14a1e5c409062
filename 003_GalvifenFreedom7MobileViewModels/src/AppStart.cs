/*
 * Starts the app by navigating to the view model given as the type argument: Start and StartAsync
 * ask the navigation service for TViewModel, wait for that navigation to finish, and rethrow any
 * failure wrapped with the view model's type name. A non-null hint is only written to the console.
 */
using MvvmCross.Exceptions;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using MvvmCross.Views;
using System;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Authentication;

namespace Galvifen.Freedom7.Mobile.ViewModels
{
    public class AppStart<TViewModel>
        : MvxAppStart
            where TViewModel : IMvxViewModel
    {
        public AppStart(IMvxApplication application, IMvxNavigationService navigationService)
            : base(application, navigationService)
        {
        }

        public bool IsStarted => true;

        public void ResetStart()
        {
        }

        public void Start(object hint = null)
        {
            if (hint != null)
            {
                Console.WriteLine("Hint ignored in default MvxAppStart");
            }
            try
            {
                // Waits on the calling thread for the navigation task to finish, so Start returns
                // only after navigation completes, and any failure is raised here as an exception
                // rather than left in an unobserved task.
                NavigationService.Navigate<TViewModel>().GetAwaiter().GetResult();
            }
            catch (Exception exception)
            {
                // MvxWrap keeps the caught exception as the inner cause and adds the failing view
                // model's type name to the message.
                throw exception.MvxWrap("Problem navigating to ViewModel {0}", typeof(TViewModel).Name);
            }
        }

        public Task StartAsync(object hint = null)
        {
            if (hint != null)
            {
                Console.WriteLine("Hint ignored in default MvxAppStart");
            }
            try
            {
                NavigationService.Navigate<TViewModel>().GetAwaiter().GetResult();
            }
            catch (Exception exception)
            {
                throw exception.MvxWrap("Problem navigating to ViewModel {0}", typeof(TViewModel).Name);
            }

            // The method returns an already completed task, since navigation has finished by now.
            return Task.CompletedTask;
        }

        protected override async Task NavigateToFirstViewModel(object hint = null)
        {
            NavigationService.Navigate<LoginViewModel>();
        }
    }
}
