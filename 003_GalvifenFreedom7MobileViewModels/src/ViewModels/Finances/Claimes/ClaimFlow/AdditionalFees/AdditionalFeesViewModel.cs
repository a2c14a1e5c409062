/*
 * Presents a multi-select list of additional transportation fees and turns the choice into a saved
 * fee record on the claim draft and a set of follow-up claim pages. OnLoad builds the buttons
 * once: parking and tolls are always offered, while gas and ferry appear only when the travel
 * draft state allows them. OnRefresh restores the selections from the draft. UpdateDraft, OnNext
 * and OnBack each read the selected buttons back into an AdditionalFeesModel. OnNext also inserts
 * one expense step per selected fee, in the fixed order parking, tolls, gas, ferry, then saves the
 * draft and moves forward.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Ferry;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Gas;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Parking;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Tolls;
using Galvifen.Freedom7.Web.Finance1Models;
using Galvifen.Freedom7.Web.FinanceModels;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.AdditionalFees
{
    public class AdditionalFeesViewModel : PillsViewModel<AdditionalFeeOptions>
    {
        /// <summary>
        /// No selection is required here: choosing no fee is accepted, and OnNext then simply
        /// inserts no fee steps.
        /// </summary>
        public override bool IsValid => true;

        public AdditionalFeesViewModel() : base(true)
        {
        }

        protected override Task OnLoad()
        {
            Title = TextSource.GetText("TITLE_SELECT_ADDITIONAL_TRANSPORTATION_FEE");
            Instruction = TextSource.GetText("INSTR_SELECT_ALL_APPLY");
            // Each button carries its AdditionalFeeOptions value as Data, and every later lookup
            // matches on that Data rather than on the label text.
            Items.Add(TextSource.GetText("ClAIM_ITEM_TEXT"), AdditionalFeeOptions.Parking);
            Items.Add(TextSource.GetText("ClAIM_TOLLS_TEXT"), AdditionalFeeOptions.Tolls);

            // Gas and ferry buttons may not exist at all, which is why OnRefresh guards them with
            // Any before calling First.
            if (TravelDraftState.ShowGasFeesOption)
            {
                Items.Add(TextSource.GetText("ClAIM_GAS_TEXT"), AdditionalFeeOptions.Gas);
            }

            if (TravelDraftState.ShowFerryFeesOption)
            {
                Items.Add(TextSource.GetText("ClAIM_FERRY_TEXT"), AdditionalFeeOptions.Ferry);
            }

            return base.OnLoad();
        }

        protected override Task OnRefresh()
        {
            // Removes the pages registered at this position, so fee steps inserted by an earlier
            // OnNext do not stay in the flow; OnNext rebuilds them from the current selection.
            _pageNodeManager.ClearPagesAtCurrentPage();
            UpdateProgressModel();
            var additionalFees = _parameter.DraftState.GetAdditionalFees();

            // First is used without a guard for parking and tolls because OnLoad always adds those
            // two buttons; First would throw if either were missing.
            Items.Buttons.First(x => x.Data == AdditionalFeeOptions.Parking).IsSelected = additionalFees.Parking;
            Items.Buttons.First(x => x.Data == AdditionalFeeOptions.Tolls).IsSelected = additionalFees.Tolls;

            if (Items.Buttons.Any(x => x.Data == AdditionalFeeOptions.Gas))
            {
                Items.Buttons.First(x => x.Data == AdditionalFeeOptions.Gas).IsSelected = additionalFees.Gas;
            }

            if (Items.Buttons.Any(x => x.Data == AdditionalFeeOptions.Ferry))
            {
                Items.Buttons.First(x => x.Data == AdditionalFeeOptions.Ferry).IsSelected = additionalFees.Ferry;
            }

            return base.OnRefresh();
        }


        protected override async Task UpdateDraft()
        {
            // Any combined with IsSelected yields false for a fee whose button was never added, so
            // a hidden gas or ferry option is stored as false.
            var parking = Items.Buttons.Any(x => x.Data == AdditionalFeeOptions.Parking && x.IsSelected);
            var tolls = Items.Buttons.Any(x => x.Data == AdditionalFeeOptions.Tolls && x.IsSelected);
            var gas = Items.Buttons.Any(x => x.Data == AdditionalFeeOptions.Gas && x.IsSelected);
            var ferry = Items.Buttons.Any(x => x.Data == AdditionalFeeOptions.Ferry && x.IsSelected);

            var additionalFees = new AdditionalFeesModel()
            {
                Parking = parking,
                Gas = gas,
                Tolls = tolls,
                Ferry = ferry
            };

            _parameter.DraftState.UpdateAdditionalFees(additionalFees);
        }

        protected override async Task OnNext()
        {
            // The base step runs first, then the pages at this position are cleared so the rebuilt
            // list reflects only the current selection.
            await base.OnNext();
            _pageNodeManager.ClearPagesAtCurrentPage();
            // Steps are collected in the order of the checks below; for example, parking and ferry
            // selected gives [Parking step, Ferry step], and those pages follow in that order.
            var claimSteps = new List<ClaimStep>();
            bool parking = false;

            if (Items.Buttons.Any(x => x.Data == AdditionalFeeOptions.Parking && x.IsSelected))
            {
                parking = true;
                claimSteps.Add(_parameter.DraftState.GetClaimStep(typeof(ParkingExpenseViewModel)));
            }

            bool tolls = false;

            if (Items.Buttons.Any(x => x.Data == AdditionalFeeOptions.Tolls && x.IsSelected))
            {
                tolls = true;
                claimSteps.Add(_parameter.DraftState.GetClaimStep(typeof(TollsExpenseViewModel)));
            }

            bool gas = false;

            if (Items.Buttons.Any(x => x.Data == AdditionalFeeOptions.Gas && x.IsSelected))
            {
                gas = true;
                claimSteps.Add(_parameter.DraftState.GetClaimStep(typeof(GasExpenseViewModel)));
            }

            bool ferry = false;

            if (Items.Buttons.Any(x => x.Data == AdditionalFeeOptions.Ferry && x.IsSelected))
            {
                ferry = true;
                claimSteps.Add(_parameter.DraftState.GetClaimStep(typeof(FerryExpenseViewModel)));
            }

            // With nothing selected, no pages are inserted and navigation continues to whatever
            // step follows this page.
            if (claimSteps.Any())
            {
                _pageNodeManager.AddPagesInCurrentPage(claimSteps);
            }

            var additionalFees = new AdditionalFeesModel()
            {
                Parking = parking,
                Gas = gas,
                Tolls = tolls,
                Ferry = ferry
            };

            try
            {
                IsBusy = true;
                // The fee flags are stored together with NextStep, and the draft is saved before
                // navigating; the finally block resets IsBusy even if saving or navigation throws.
                _parameter.DraftState.UpdateAdditionalFees(additionalFees, _pageNodeManager.NextStep);
                await SaveDraft();
                await _pageNodeManager.Next(this, _parameter);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Going back records the current selection with PreviousStep but does not rebuild the fee
        /// pages; that happens only in OnNext.
        /// </summary>
        protected override async Task OnBack()
        {
            var parking = Items.Buttons.Any(x => x.Data == AdditionalFeeOptions.Parking && x.IsSelected);
            var tolls = Items.Buttons.Any(x => x.Data == AdditionalFeeOptions.Tolls && x.IsSelected);
            var gas = Items.Buttons.Any(x => x.Data == AdditionalFeeOptions.Gas && x.IsSelected);
            var ferry = Items.Buttons.Any(x => x.Data == AdditionalFeeOptions.Ferry && x.IsSelected);

            var additionalFees = new AdditionalFeesModel()
            {
                Parking = parking,
                Gas = gas,
                Tolls = tolls,
                Ferry = ferry
            };
            try
            {
                IsBusy = true;
                _parameter.DraftState.UpdateAdditionalFees(additionalFees, _pageNodeManager.PreviousStep);
                await SaveDraft();
                await _pageNodeManager.Back(this, _parameter);
            }
            finally
            {
                IsBusy = false;
            }
        }
    }

    /// <summary>
    /// Carries one flag per fee type between this page and the draft state; a flag is true only
    /// when that fee's button was present and selected.
    /// </summary>
    public class AdditionalFeesModel
    {
        public bool Parking { get; set; }

        public bool Tolls { get; set; }

        public bool Gas { get; set; }

        public bool Ferry { get; set; }
    }
}
