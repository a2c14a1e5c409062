/*
 * Offers the two unaccompanied-baggage options as pills and restores a saved choice on refresh. On
 * Next it inserts the one matching follow-up step, personal shipping or carrier shipping, into the
 * page sequence, then saves the draft and moves on. Both Next and Back write the choice and the
 * step being moved to into UATDraftState and save before navigating. IsBusy is raised for the save
 * and navigation and reset in finally.
 */
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using System.Collections.Generic;
using System.Linq;
using Web = Galvifen.Freedom7.Web;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Baggage
{
    public class BaggageAskViewModel : PillsViewModel<Web.Finance1Models.UnaccompaniedBaggageType>
    {
        public BaggageAskViewModel() : base(false)
        {
        }

		protected override async Task OnLoad()
        {
		    await base.OnLoad();
            
            Title = TextSource.GetText("BAGGAGE_ASK_VM_TITLE");
            Instruction = string.Empty;
            // Each entry pairs a localized label with the enum value that OnNext later compares
            // against SelectedItem.
            Items.Add(TextSource.GetText("BAGGAGE_ASK_VM_PS"), Web.Finance1Models.UnaccompaniedBaggageType.ps);
            Items.Add(TextSource.GetText("BAGGAGE_ASK_VM_CC"), Web.Finance1Models.UnaccompaniedBaggageType.cc);
        }

        protected override Task OnRefresh()
        {
            // Clears the pages attached at this page before the saved choice is re-applied; OnNext
            // rebuilds them from whatever is selected then.
            _pageNodeManager.ClearPagesAtCurrentPage();
            // The stored type is re-selected only when the draft marks baggage as unaccompanied; a
            // null anywhere in the chain counts as false.
            if (UATDraftState?.UserFlowState?.details?.unaccompaniedBaggage ?? false)
            {
                var purpose = UATDraftState?.UserFlowState?.details?.unaccompaniedBaggageType;
                // Executing the matching button's click command selects it the same way a tap
                // would, restoring the earlier answer.
                Items.Buttons.FirstOrDefault(x => x.Data == purpose).ClickCommand?.Execute();
            }
            return base.OnRefresh();
        }

        protected override async Task OnNext()
        {
            await base.OnNext();
            if (!IsValid)
                return;

            try
            {
                IsBusy = true;
                _pageNodeManager.ClearPagesAtCurrentPage();
                // At most one step is added: ps maps to PersonalShippingViewModel, cc maps to
                // CarrierShippingViewModel, and any other value adds none.
                List<Web.Finance1Models.ClaimStep> claimstepList = new List<Web.Finance1Models.ClaimStep>();
                if (SelectedItem == Web.Finance1Models.UnaccompaniedBaggageType.ps)
                {
                    claimstepList.Add(_parameter.DraftState.GetClaimStep(typeof(PersonalShippingViewModel)));
                }
                else if (SelectedItem == Web.Finance1Models.UnaccompaniedBaggageType.cc)
                {
                    claimstepList.Add(_parameter.DraftState.GetClaimStep(typeof(CarrierShippingViewModel)));
                }
                _pageNodeManager.AddPagesInCurrentPage(claimstepList);
                // NextStep is read only after the chosen branch's page has been added.
                UATDraftState?.UpdateBaggageType(SelectedItem, _pageNodeManager.NextStep);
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
                // Back stores the current choice together with the previous step, so the selection
                // is kept when leaving the page backwards.
                UATDraftState?.UpdateBaggageType(SelectedItem, _pageNodeManager.PreviousStep);
                await SaveDraft();
                await _pageNodeManager.Back(this, _parameter);
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
