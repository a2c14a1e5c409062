/*
 * Root iOS view model whose command navigates in turn to the dashboard, move planner,
 * communications, notification list and more pages, awaiting each navigation before starting the
 * next, so the pages open in that fixed order.
 */
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Communications;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Dashboard;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.MovePlanner;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.More;
using MvvmCross.Commands;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Ios
{
    public class MainIosViewModel : BaseViewModel
    {
        public IMvxAsyncCommand ShowInitialViewModelsCommand
        {
            get
            {
                // A new command object is created each time the property is read.
                return new MvxAsyncCommand(async () =>
                {
                    await Navigator.Navigate<DashboardViewModel>();
                    await Navigator.Navigate<MovePlannerViewModel>();
                    await Navigator.Navigate<CommunicationViewModel>();
                    await Navigator.Navigate<NotificationListViewModel>();
                    await Navigator.Navigate<MoreViewModel>();
                });
            }
        }
    }


}
