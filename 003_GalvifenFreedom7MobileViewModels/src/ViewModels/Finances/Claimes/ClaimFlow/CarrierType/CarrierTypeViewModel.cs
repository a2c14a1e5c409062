/*
 * Shows a page of carrier-type pills, restores the choices already held in the claim draft, and
 * writes the current choices back to the draft. OnLoad fills the pill list from
 * TravelDraftState.GetCarrierTypes. It turns on multi-select when the draft's
 * MultiCommercialCarriers flag is set. OnRefresh then selects the pills the draft records.
 * UpdateDraft, OnNext and OnBack each read Air, Train and QueenMary off the selected pills into a
 * new CarrierTypeModel and pass it to UpdateCarrierType. OnNext and OnBack also pass the step
 * being moved to, save the draft and navigate.
 */
using System;
using System.Linq;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Galvifen.Freedom7.Web.Finance1Models;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CarrierType
{
    public class CarrierTypeViewModel : PillsViewModel<CarrierType>
    {
        public CarrierTypeViewModel() : base(false)
        {
        }

        protected override async System.Threading.Tasks.Task OnLoad()
        {
            await base.OnLoad();

            Title = TextSource.GetText("TITLE_WHAT_TYPE_COMMERCIAL_CARRIER");

            foreach (var carrierType in TravelDraftState.GetCarrierTypes())
            {
                Items.Add(carrierType.Title, carrierType.Type);
            }

            // The same flag decides how OnRefresh reads the stored choices, so the selection mode
            // used for loading matches the one used for restoring.
            Items.IsMultiSelect = _parameter.DraftState.MultiCommercialCarriers;

            if (_parameter.DraftState.MultiCommercialCarriers == true)
            {
                Instruction = TextSource.GetText("INSTR_SELECT_ALL_APPLY");
            }
        }

        protected override System.Threading.Tasks.Task OnRefresh()
        {
            CarrierTypeModel carrierTypes;

            // Multi-select drafts are read with GetCarrierTypeDatas and single-select ones with
            // GetCarrierTypeData; either way one CarrierTypeModel comes back.
            if (_parameter.DraftState.MultiCommercialCarriers)
                carrierTypes = _parameter.DraftState.GetCarrierTypeDatas();
            else
                carrierTypes = _parameter.DraftState.GetCarrierTypeData();

            // Each stored true flag selects its pill by running that pill's own ClickCommand. It
            // does so only when the pill exists and is still unselected, so a second refresh does
            // not click an already selected pill again. A false flag leaves its pill untouched;
            // nothing is deselected here.
            if (carrierTypes.Air)
            {
                if (Items.Buttons.Any(x => x.Data == CarrierType.Air && x.IsSelected == false))
                    Items.Buttons.First(x => x.Data == CarrierType.Air).ClickCommand.Execute();
            }

            if (carrierTypes.Train)
            {
                if (Items.Buttons.Any(x => x.Data == CarrierType.Train && x.IsSelected == false))
                    Items.Buttons.First(x => x.Data == CarrierType.Train).ClickCommand.Execute();
            }

            if (carrierTypes.QueenMary)
            {
                if (Items.Buttons.Any(x => x.Data == CarrierType.QueenMary && x.IsSelected == false))
                    Items.Buttons.First(x => x.Data == CarrierType.QueenMary).ClickCommand.Execute();
            }

            return base.OnRefresh();
        }

        protected async override System.Threading.Tasks.Task UpdateDraft()
        {
            var carrierType = new CarrierTypeModel();
            carrierType.IsMultiSelect = _parameter.DraftState.MultiCommercialCarriers;
            // Each flag is true when any pill with that carrier type is selected; with no
            // selection all three flags are false.
            carrierType.Air = (Items.Buttons.Any(x => x.Data == CarrierType.Air && x.IsSelected == true));
            carrierType.Train = (Items.Buttons.Any(x => x.Data == CarrierType.Train && x.IsSelected == true));
            carrierType.QueenMary = (Items.Buttons.Any(x => x.Data == CarrierType.QueenMary && x.IsSelected == true));
            _parameter.DraftState.UpdateCarrierType(carrierType);
        }

        protected override async System.Threading.Tasks.Task OnNext()
        {
            try
            {
                IsBusy = true;

                var carrierType = new CarrierTypeModel();
                carrierType.IsMultiSelect = _parameter.DraftState.MultiCommercialCarriers;
                carrierType.Air = (Items.Buttons.Any(x => x.Data == CarrierType.Air && x.IsSelected == true));
                carrierType.Train = (Items.Buttons.Any(x => x.Data == CarrierType.Train && x.IsSelected == true));
                carrierType.QueenMary = (Items.Buttons.Any(x => x.Data == CarrierType.QueenMary && x.IsSelected == true));
                // Passing NextStep stores the step the draft moves to together with the choices,
                // before the draft is saved and the page advances.
                _parameter.DraftState.UpdateCarrierType(carrierType, _pageNodeManager.NextStep);
                await SaveDraft();

                await _pageNodeManager.Next(this, _parameter, true);
            }
            finally
            {
                // Runs even when saving or navigation throws, so the busy state does not stay on.
                IsBusy = false;
            }
        }

        protected override async System.Threading.Tasks.Task OnBack()
        {
            try
            {
                IsBusy = true;

                var carrierType = new CarrierTypeModel();
                carrierType.IsMultiSelect = _parameter.DraftState.MultiCommercialCarriers;
                carrierType.Air = (Items.Buttons.Any(x => x.Data == CarrierType.Air && x.IsSelected == true));
                carrierType.Train = (Items.Buttons.Any(x => x.Data == CarrierType.Train && x.IsSelected == true));
                carrierType.QueenMary = (Items.Buttons.Any(x => x.Data == CarrierType.QueenMary && x.IsSelected == true));
                // PreviousStep is passed here so the draft records the step being returned to, not
                // the next one.
                _parameter.DraftState.UpdateCarrierType(carrierType, _pageNodeManager.PreviousStep);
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
    /// Plain flag set exchanged with the draft state; IsMultiSelect records which selection mode
    /// produced the flags.
    /// </summary>
    public class CarrierTypeModel
    {
        public CarrierTypeModel() { }
        public bool IsMultiSelect { get; set; }

        public bool Air { get; set; }

        public bool Train { get; set; }

        public bool QueenMary { get; set; }
    }

    public class CarrierTypeOptionsModel
    {
        public string Title { get; set; }
        public CarrierType Type { get; set; }
    }
}
