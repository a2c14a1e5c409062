/*
 * Edits personal-shipping baggage expenses through dedicated UATDraftState calls rather than a
 * generic expense type. Every draft access uses the null-conditional operator, so with no
 * UATDraftState the list refreshes from null and the updates are skipped, while SaveDraft and
 * navigation still run. Next and Back record the target step with the expenses before saving and
 * navigating.
 */
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Web = Galvifen.Freedom7.Web;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Baggage
{
    public class PersonalShippingViewModel : BaseExpenseViewModel<PsBaggageExpenseDetailsModel>
    {
        public PersonalShippingViewModel()
        {
        }

		protected override async Task OnLoad()
        {
            Title = TextSource.GetText("PERSONAL_SHIPPING_VM_TITLE");
            Instruction = TextSource.GetText("PERSONAL_SHIPPING_VM_INSTRUCTION");
		    await base.OnLoad();
        }

        protected override Task OnRefresh()
        {
            if (_blockRefresh)
                return base.OnRefresh();

            // RefreshExpenses receives null when UATDraftState is null.
            RefreshExpenses(UATDraftState?.GetPersonalShippingBaggageExpenses());
            return base.OnRefresh();
        }

        protected override async Task UpdateDraft()
        {
            UATDraftState?.UpdatePersonalShippingBaggageExpenses(Expenses);
        }
        protected override async Task OnNext()
        {
            try
            {
                // IsBusy is raised before validation here, so it also covers base.OnNext; an
                // invalid page returns from inside the try, and finally still clears IsBusy.
                IsBusy = true;
                await base.OnNext();
                if (!IsValid)
                    return;
                UATDraftState?.UpdatePersonalShippingBaggageExpenses(Expenses, _pageNodeManager.NextStep);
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
                // Back saves the current expenses with the previous step before leaving, so edits
                // made on this page are kept.
                UATDraftState?.UpdatePersonalShippingBaggageExpenses(Expenses, _pageNodeManager.PreviousStep);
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
