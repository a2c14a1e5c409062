/*
 * Shows a utilities expense overview in which the user ticks any mix of water, hydro, electrical,
 * gas, cable, internet, telephone, hot tub and alarm options across three multi-select groups.
 * OnLoad builds the groups and their buttons. OnRefresh copies the draft's saved overview flags
 * onto those buttons, so it depends on the buttons already existing. CreateOverviewDataModel reads
 * the buttons back into a fresh OverviewDataModel. GetPageSteps turns that model into the ordered
 * claim steps, asking the draft state for one step per selected expense view model.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.UtilitiesExpenses;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim;
using Galvifen.Freedom7.Web.Finance1Models;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview
{
    public class UtilitiesOverviewViewModel : OverviewViewModel
    {
        public UtilitiesOverviewViewModel()
        {
            // Ties this overview to the utilities submit view model, set once at construction
            // before any load or refresh.
            SubmitClaimViewModelType = typeof(UtilitiesSubmitClaimViewModel);
        }

        protected override async Task OnLoad()
        {
            // Uses null-conditional access, so a missing parameter or draft state leaves the title
            // null instead of throwing.
            Title = _parameter?.DraftState?.LongName;
            Instruction = TextSource.GetText("MORTGAGE_FINANCING_SUBTITLE");
            // Only the utilities section is switched on; every travel, meal and lodging section is
            // hidden for this claim type.
            ShowTransportationModes = false;
            ShowTravelModes = false;
            ShowForeignCostsExpenses = false;
            ShowMeals = false;
            ShowLodging = false;
            ShowUtilitiesExpenses = true;
            // Multi-select lets several buttons in one group be selected together, so each button
            // stands for an independent yes/no flag rather than a single choice.
            Hydro = new RadioGroup<HydroWaterGas>()
            {
                IsMultiSelect = true
            };
            Phone = new RadioGroup<PhoneInternetTV>()
            {
                IsMultiSelect = true
            };
            OtherUS = new RadioGroup<OtherUS>()
            {
                IsMultiSelect = true
            };

            // Water / Hydro Connect
            Hydro.Add(TextSource.GetText("TITLE_WATTER_CONNECT"), HydroWaterGas.Water);
            Hydro.Add(TextSource.GetText("TITLE_HYDRO_CONENCT"), HydroWaterGas.Hydro);
            Hydro.Add(TextSource.GetText("TITLE_ELECTRICAL_CONNECT"), HydroWaterGas.Electrical);
            Hydro.Add(TextSource.GetText("TITLE_GAS_CONNECT"), HydroWaterGas.Gas);

            // Internet / Mobile / TV
            Phone.Add(TextSource.GetText("TITLE_CABLE_SETEILLITE"), PhoneInternetTV.Cable);
            Phone.Add(TextSource.GetText("TITLE_INTERNET_CONNECT"), PhoneInternetTV.Internet);
            Phone.Add(TextSource.GetText("TITLE_TELE_CONNECT"), PhoneInternetTV.Telephone);

            // The enum is qualified with Overview because, inside this class, the bare name
            // OtherUS resolves to the group property rather than the enum type.
            OtherUS.Add(TextSource.GetText("TITLE_HOT_TUBE"), Overview.OtherUS.HotTub);
            OtherUS.Add(TextSource.GetText("TITLE_ALLERM"), Overview.OtherUS.Alarm);
        }

        protected override async Task OnRefresh()
        {
            try
            {
                IsBusy = true;

                // Dereferences _parameter.DraftState without a null check, so refresh needs a
                // draft state to be present.
                var overview = _parameter.DraftState.GetOverviewData();
                // First throws if no button carries the given value, so every button added in
                // OnLoad must exist before refresh runs.
                Hydro.Buttons.First(x => x.Data == HydroWaterGas.Water).IsSelected = overview.IsWaterSelected;
                Hydro.Buttons.First(x => x.Data == HydroWaterGas.Hydro).IsSelected = overview.IsHydroSelected;
                Hydro.Buttons.First(x => x.Data == HydroWaterGas.Electrical).IsSelected =
                    overview.IsElectricalSelected;
                Hydro.Buttons.First(x => x.Data == HydroWaterGas.Gas).IsSelected = overview.IsGasUtilitySelected;

                Phone.Buttons.First(x => x.Data == PhoneInternetTV.Cable).IsSelected = overview.IsCableSelected;
                Phone.Buttons.First(x => x.Data == PhoneInternetTV.Internet).IsSelected = overview.IsInternetSelected;
                Phone.Buttons.First(x => x.Data == PhoneInternetTV.Telephone).IsSelected = overview.IsTelephoneSelected;

                // The enum is fully qualified here for the same reason as in OnLoad: the bare name
                // OtherUS refers to the property.
                OtherUS.Buttons.First(x => x.Data == Claimes.ClaimFlow.Overview.OtherUS.HotTub).IsSelected =
                    overview.IsHotTubSelected;
                OtherUS.Buttons.First(x => x.Data == Claimes.ClaimFlow.Overview.OtherUS.Alarm).IsSelected =
                    overview.IsAlarmSelected;

                IsValid = RequiredUtilitiesSelectionsMade;
            }
            finally
            {
                // Runs in finally so the busy flag clears even when a First lookup throws.
                IsBusy = false;
            }
        }

        /// <summary>
        /// Builds a new model from the current button states, the reverse of the mapping in
        /// OnRefresh. For example, with only Water and Gas ticked, IsWaterSelected and
        /// IsGasUtilitySelected are true and the other seven flags are false.
        /// </summary>
        protected override OverviewDataModel CreateOverviewDataModel()
        {
            var overviewDataModel = new OverviewDataModel();

            // The Where query is lazy, so each Any call below re-scans the buttons and reflects
            // their state at that moment.
            var selectedHydroButtons = Hydro.Buttons.Where(x => x.IsSelected);
            overviewDataModel.IsWaterSelected = selectedHydroButtons.Any(x => x.Data == HydroWaterGas.Water);
            overviewDataModel.IsHydroSelected = selectedHydroButtons.Any(x => x.Data == HydroWaterGas.Hydro);
            overviewDataModel.IsElectricalSelected = selectedHydroButtons.Any(x => x.Data == HydroWaterGas.Electrical);
            overviewDataModel.IsGasUtilitySelected = selectedHydroButtons.Any(x => x.Data == HydroWaterGas.Gas);

            var selectedPhoneButtons = Phone.Buttons.Where(x => x.IsSelected);
            overviewDataModel.IsCableSelected = selectedPhoneButtons.Any(x => x.Data == PhoneInternetTV.Cable);
            overviewDataModel.IsInternetSelected = selectedPhoneButtons.Any(x => x.Data == PhoneInternetTV.Internet);
            overviewDataModel.IsTelephoneSelected = selectedPhoneButtons.Any(x => x.Data == PhoneInternetTV.Telephone);

            var selectedOtherUsButtons = OtherUS.Buttons.Where(x => x.IsSelected);
            overviewDataModel.IsHotTubSelected =
                selectedOtherUsButtons.Any(x => x.Data == Overview.OtherUS.HotTub);
            overviewDataModel.IsAlarmSelected =
                selectedOtherUsButtons.Any(x => x.Data == Overview.OtherUS.Alarm);

            return overviewDataModel;
        }

        /// <summary>
        /// Step order is fixed by the helper call order: utility connections first, then phone,
        /// internet and TV, then the other items. For example, selecting Gas, Internet and Alarm
        /// yields steps for gas, internet and alarm in that order. With nothing selected the list
        /// comes back empty.
        /// </summary>
        protected override IEnumerable<ClaimStep> GetPageSteps(OverviewDataModel overviewDataModel)
        {
            var steps = new List<ClaimStep>();

            AddStepsForHydroWaterGas(overviewDataModel, steps);
            AddStepsForPhoneInternetTV(overviewDataModel, steps);
            AddStepsForOthers(overviewDataModel, steps);

            return steps;
        }

        private void AddStepsForHydroWaterGas(OverviewDataModel overviewDataModel, List<ClaimStep> steps)
        {
            // Checks run in a fixed order (water, hydro, electrical, gas), and that order becomes
            // the step order within this group.
            if (overviewDataModel.IsWaterSelected)
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(WaterExpenseViewModel)));

            if (overviewDataModel.IsHydroSelected)
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(HydroExpenseViewModel)));

            if (overviewDataModel.IsElectricalSelected)
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(ElectricalExpenseViewModel)));

            if (overviewDataModel.IsGasUtilitySelected)
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(GasUtilityExpenseViewModel)));
        }

        private void AddStepsForPhoneInternetTV(OverviewDataModel overviewDataModel, List<ClaimStep> steps)
        {
            if (overviewDataModel.IsCableSelected)
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(CableExpenseViewModel)));

            if (overviewDataModel.IsInternetSelected)
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(InternetExpenseViewModel)));

            if (overviewDataModel.IsTelephoneSelected)
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(TelephoneExpenseViewModel)));
        }

        private void AddStepsForOthers(OverviewDataModel overviewDataModel, List<ClaimStep> steps)
        {
            if (overviewDataModel.IsHotTubSelected)
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(HotTubExpenseViewModel)));

            if (overviewDataModel.IsAlarmSelected)
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(AlarmExpenseViewModel)));
        }
    }
}
