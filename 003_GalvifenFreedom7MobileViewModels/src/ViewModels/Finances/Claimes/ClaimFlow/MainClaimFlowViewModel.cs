/*
 * Hosts a claim flow and acts as its shared controller. On construction it registers itself in the
 * container as the busy owner and the flow controller, so the pages inside can resolve it. Pages
 * set IsSaveRequired, and whoever subscribes to SaveBeforeClose does the saving when SaveAndClose
 * raises it. Close removes this view model through the navigation service.
 */
using System;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross;
using MvvmCross.Navigation;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow
{
    public class MainClaimFlowViewModel : BaseViewModel<ClaimFlowParameter>, IClaimFlowController, IBusyOwner
    {
        private ClaimFlowParameter _parameter;
        public event EventHandler SaveBeforeClose;
        private readonly IMvxNavigationService _navigator = Mvx.IoCProvider.Resolve<IMvxNavigationService>();

        public bool IsSaveRequired { get; set; }

        private bool _showNavigation = true;

        public bool ShowNavigation
        {
            get => _showNavigation;
            set => SetProperty(ref _showNavigation, value);
        }

        public MainClaimFlowViewModel()
        {
            Mvx.IoCProvider.RegisterSingleton<IBusyOwner>(this);
            Mvx.IoCProvider.RegisterSingleton<IClaimFlowController>(this);
        }

        public override void Prepare(ClaimFlowParameter parameter)
        {
            _parameter = parameter;
        }

        public void ClearSaveBeforeClose()
        {
            // Assigning null drops every subscriber at once. Until handlers are added again,
            // SaveAndClose does nothing.
            SaveBeforeClose = null;
        }

        public void SaveAndClose()
        {
            // The event is raised with a null sender, so handlers cannot tell which flow raised
            // it.
            SaveBeforeClose?.Invoke(null, EventArgs.Empty);
        }

        public async Task Close()
        {
            await _navigator.Close(this);
        }
    }
}
