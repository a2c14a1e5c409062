/*
 * RefreshData builds the shown list: it reads the move's advances, applies whichever filter parts
 * are set, sorts them and wraps each one. It runs through LaunchServAction from
 * OnCurrentMoveSettingInit, from RefreshCommand and from each AdvancesFilterMessage. The message
 * handler and FilterCommand share _filterParameters, so the filter screen opens with the filter
 * now applied. The subscription lasts from the first ViewAppearing until ViewDestroy.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Advances;
using Galvifen.Freedom7.Mobile.ViewModels.Messages;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Advances
{
    /// <summary>
    /// The advances of the current move, newest first, narrowed by the filter that the filter
    /// screen sends back; opens an advance's details, the filter, a new advance and the remaining
    /// estimate.
    /// </summary>
    public class AdvanceListViewModel : BaseViewModel
    {
        private IAdvanceService _advanceService;
        /// <summary>
        /// Null until a filter message arrives; a null filter, or a null part of it, narrows
        /// nothing.
        /// </summary>
        private AdvanceFilterParameters _filterParameters;
        /// <summary>
        /// Guards against subscribing twice, because ViewAppearing runs each time the screen shows.
        /// </summary>
        private MvxSubscriptionToken _token;
        private List<AdvanceListModelWrapper> _advances;

        /// <summary>
        /// Resolved on first use and kept for later calls.
        /// </summary>
        public IAdvanceService AdvanceService => _advanceService ?? (_advanceService = Mvx.IoCProvider.Resolve<IAdvanceService>());

        public string Title => TextSource.GetText("ADVANCES_FINANCETITLE");

        public List<AdvanceListModelWrapper> Advances
        {
            get => _advances;
            set
            {
                _advances = value;
                RaisePropertyChanged(() => Advances);
            }
        }

        public override async void ViewAppearing()
        {
            base.ViewAppearing();
            if (_token == null)
            {
                _token = Messenger.Subscribe<AdvancesFilterMessage>(async message =>
                {
                    // Stored before the refresh because RefreshData reads the field and does not
                    // take the message.
                    _filterParameters = message.Parameters;
                    await LaunchServAction(RefreshData);
                });
            }
            await MonitorAppSettings(true);
        }

        public override void ViewDestroy()
        {
            base.ViewDestroy();
            if (_token != null)
            {
                Messenger.Unsubscribe<AdvancesFilterMessage>(_token);
                // Cleared so that a later ViewAppearing subscribes again.
                _token = null;
            }
        }

        protected override Task OnCurrentMoveSettingInit() => LaunchServAction(RefreshData);

        /// <summary>
        /// Both date bounds are inclusive and compare calendar dates of the creation date.
        /// </summary>
        public async Task RefreshData()
        {
            // A null reply from the service becomes an empty list, so Advances is never set to
            // null here.
            IEnumerable<AdvanceListModel> advances = await AdvanceService.GetAdvanses(cpk.MoveId) ?? new List<AdvanceListModel>();
            if (_filterParameters?.Status != null)
            {
                advances = advances.Where(a => a.Status == _filterParameters.Status);
            }
            if (_filterParameters?.FromDate != null)
            {
                // An advance with no CreatedDate compares as false and drops out once either bound
                // is set. For example, a FromDate of 5 March at 14:30 still keeps an advance
                // created on 5 March at 09:00, because only dates are compared.
                advances = advances.Where(a => a.CreatedDate?.Date >= _filterParameters.FromDate.Value.Date);
            }
            if (_filterParameters?.ToDate != null)
            {
                advances = advances.Where(a => a.CreatedDate?.Date <= _filterParameters.ToDate.Value.Date);
            }
            // The filters are deferred and run only at ToList. A null CreatedDate counts as
            // smallest and so sorts last. Each wrapper gets this view model.
            Advances = advances.OrderByDescending(a => a.CreatedDate).Select(a => new AdvanceListModelWrapper(a, this)).ToList();
        }

        public IMvxAsyncCommand RefreshCommand => new MvxAsyncCommand(() => LaunchServAction(RefreshData));

        public IMvxAsyncCommand<AdvanceListModelWrapper> ItemClickCommand => new MvxAsyncCommand<AdvanceListModelWrapper>(item =>
            Navigator.Navigate<AdvanceDetailsViewModel, AdvanceEditParameter>(new AdvanceEditParameter { AdvanceId = item.Item.AdvanceId }));

        /// <summary>
        /// Passes null on the first open, before any filter has come back.
        /// </summary>
        public IMvxAsyncCommand FilterCommand => new MvxAsyncCommand(() =>
            Navigator.Navigate<AdvanceFilterViewModel, AdvanceFilterParameters>(_filterParameters));

        /// <summary>
        /// A new advance starts empty in the service, and its categories are picked first.
        /// </summary>
        public IMvxAsyncCommand AddCommand => new MvxAsyncCommand(() =>
        {
            // Put in place before navigating because the edit screen, when it is given no
            // categories, reads the service's current advance. This keeps an advance left by an
            // earlier screen from carrying over.
            AdvanceService.UpdateCurrentAdvance(new AdvanceModel { Categories = new List<AdvanceExpenseCategoryModel>() });
            return Navigator.Navigate<AdvanceSelectCategoriesViewModel, AdvanceSelectCategoriesParameter>(new AdvanceSelectCategoriesParameter { IsNew = true });
        });

        public IMvxAsyncCommand RemainingEstimateCommand => new MvxAsyncCommand(() => Navigator.Navigate<AdvanceRemainingEstimateViewModel>());
    }
}
