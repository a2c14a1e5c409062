/*
 * Presents the carrier travel options as multi-select pills and turns the selection into follow-up
 * claim steps. OnLoad fills the pills from the travel draft's options. OnRefresh clears the pages
 * attached at this page and sets each pill from six flags stored in the draft, marking the page
 * valid when at least one is selected. GetDataModel turns the pills back into those flags, which
 * UpdateDraft, Next and Back write to the draft state. On Next, AddSelectedPages inserts one step
 * per selected option before the draft is saved and navigation proceeds.
 */
using Galvifen.Freedom7.Web.Finance1Models;
using MvvmCross.ViewModels;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Pmv;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Pmvp;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.RentalCar;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CarrierTravel
{
    public class CarrierTravelViewModel : PillsViewModel<CarrierTravel>
    {
        public CarrierTravelViewModel() : base(true)
        {
        }

        protected override async Task OnLoad()
        {
            await base.OnLoad();

            Title = TextSource.GetText("CLAIMS_CARRIERTRANTITLE");
            Instruction = TextSource.GetText("INSTR_SELECT_ALL_APPLY");
            // Each option adds its title as the label and its CarrierTravel value as the data that
            // the other methods match against.
            foreach (var item in TravelDraftState?.GetCarrierTravelOptions())
            {
                Items?.Add(item.Title, item.Type);
            }
        }

        protected override Task OnRefresh()
        {
            _pageNodeManager.ClearPagesAtCurrentPage();
            UpdateProgressModel();
            CarrierTravelModel expensesData = _parameter.DraftState.GetCarrierTravelData();
            // An option that OnLoad did not add gives null here and is left untouched by the
            // assignments below.
            var pbus = Items.Buttons.FirstOrDefault(x => x.Data == CarrierTravel.PublicTransportation);
            var taxi = Items.Buttons.FirstOrDefault(x => x.Data == CarrierTravel.TaxiService);
            var pmv = Items.Buttons.FirstOrDefault(x => x.Data == CarrierTravel.Pmv);
            var pmvp = Items.Buttons.FirstOrDefault(x => x.Data == CarrierTravel.PmvPassenger);
            var other = Items.Buttons.FirstOrDefault(x => x.Data == CarrierTravel.Other);
            var rentalCar = Items.Buttons.FirstOrDefault(x => x.Data == CarrierTravel.RentalCar);

            if (pbus != null) pbus.IsSelected = expensesData.PublicTransportation;
            if (taxi != null) taxi.IsSelected = expensesData.TaxiService;
            if (pmv != null) pmv.IsSelected = expensesData.Pmv;
            if (pmvp != null) pmvp.IsSelected = expensesData.PmvPassenger;
            if (other != null) other.IsSelected = expensesData.Other;
            if (rentalCar != null) rentalCar.IsSelected = expensesData.RentalCar;

            // The page is valid when at least one option is selected; no options, or none
            // selected, gives false.
            IsValid = Items?.Buttons?.Any(x => x.IsSelected) ?? false;
            return base.OnRefresh();
        }

        protected override async Task UpdateDraft()
        {
            // Stores the flags with a null step, unlike Next and Back, which pass the step being
            // navigated to.
            _parameter?.DraftState?.UpdateCarrierTravel(GetDataModel(), default(ClaimStep?));
        }

        protected override async Task OnNext()
        {
            // Pages are cleared and rebuilt from the current selection before the draft is
            // written, so only the options selected now get steps.
            _pageNodeManager.ClearPagesAtCurrentPage();
            AddSelectedPages();
            try
            {
                IsBusy = true;
                // NextStep is read after the selected options' pages have been added.
                _parameter.DraftState.UpdateCarrierTravel(GetDataModel(), _pageNodeManager.NextStep);
                await SaveDraft();
                await _pageNodeManager.Next(this, _parameter, true);
            }
            finally
            {
                IsBusy = false;
            }
        }

        protected override async Task OnBack()
        {
            try
            {
                IsBusy = true;
                _parameter.DraftState.UpdateCarrierTravel(GetDataModel(), _pageNodeManager.PreviousStep);
                await SaveDraft();
                await _pageNodeManager.Back(this, _parameter);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// A flag is true only if a pill with that option exists and is selected; for example, with
        /// Taxi and RentalCar selected the model has those two true and the other four false.
        /// </summary>
        private CarrierTravelModel GetDataModel()
        {
            return new CarrierTravelModel
            {
                PublicTransportation = Items.Buttons.Any(x => x.Data == CarrierTravel.PublicTransportation && x.IsSelected),
                TaxiService = Items.Buttons.Any(x => x.Data == CarrierTravel.TaxiService && x.IsSelected),
                Pmv = Items.Buttons.Any(x => x.Data == CarrierTravel.Pmv && x.IsSelected),
                PmvPassenger = Items.Buttons.Any(x => x.Data == CarrierTravel.PmvPassenger && x.IsSelected),
                Other = Items.Buttons.Any(x => x.Data == CarrierTravel.Other && x.IsSelected),
                RentalCar = Items.Buttons.Any(x => x.Data == CarrierTravel.RentalCar && x.IsSelected)
            };
        }

        /// <summary>
        /// Steps are added in a fixed order no matter which pill was tapped first: public
        /// transportation, taxi, Pmv, PmvPassenger, other, then rental car. With RentalCar and
        /// TaxiService selected, the list holds the taxi step and then the rental car step; with
        /// nothing selected, an empty list is passed.
        /// </summary>
        private void AddSelectedPages()
        {
            List<ClaimStep> claimstepList = new List<ClaimStep>();
            if (Items.Buttons.Any(x => x.Data == CarrierTravel.PublicTransportation && x.IsSelected))
            {
                claimstepList.Add(_parameter.DraftState.GetClaimStep(typeof(Claimes.PublicTransportation.PublicTransportationComCarrierViewModel)));
            }

            if (Items.Buttons.Any(x => x.Data == CarrierTravel.TaxiService && x.IsSelected))
            {
                claimstepList.Add(_parameter.DraftState.GetClaimStep(typeof(TaxiService.TaxiServiceComCarrierViewModel)));
            }

            if (Items.Buttons.Any(x => x.Data == CarrierTravel.Pmv && x.IsSelected))
            {
                claimstepList.Add(_parameter.DraftState.GetClaimStep(typeof(PmvComCarrierExpenseViewModel)));
            }

            if (Items.Buttons.Any(x => x.Data == CarrierTravel.PmvPassenger && x.IsSelected))
            {
                claimstepList.Add(_parameter.DraftState.GetClaimStep(typeof(PmvpComCarrierExpenseViewModel)));
            }

            if (Items.Buttons.Any(x => x.Data == CarrierTravel.Other && x.IsSelected))
            {
                claimstepList.Add(_parameter.DraftState.GetClaimStep(typeof(OtherTransportation.OtherTranComCarrierViewModel)));
            }

            if (Items.Buttons.Any(x => x.Data == CarrierTravel.RentalCar && x.IsSelected))
            {
                claimstepList.Add(_parameter.DraftState.GetClaimStep(typeof(RentalCarComCarrierViewModel)));
            }

            _pageNodeManager.AddPagesInCurrentPage(claimstepList);
        }
    }

    /// <summary>
    /// Six flags, one per option, handed to and read back from the draft state and mapped to and
    /// from the pills.
    /// </summary>
    public class CarrierTravelModel
    {
        public bool PublicTransportation { get; set; }

        public bool TaxiService { get; set; }

        public bool Pmv { get; set; }

        public bool PmvPassenger { get; set; }

        public bool Other { get; set; }

        public bool RentalCar { get; set; }
    }

    /// <summary>
    /// Pairs a display title with a CarrierTravel option, the same two values that OnLoad reads as
    /// item.Title and item.Type.
    /// </summary>
    public class CarrierTravelListModel
    {
        public string Title { get; set; }

        public CarrierTravel Type { get; set; }
    }
}
