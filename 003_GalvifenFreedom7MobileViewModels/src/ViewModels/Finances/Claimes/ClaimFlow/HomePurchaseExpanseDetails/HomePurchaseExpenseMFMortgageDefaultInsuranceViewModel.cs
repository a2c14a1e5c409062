/*
 * Runs a home-purchase mortgage-financing expense page on HomePurchaseExpenseModel entries of type
 * HomePurchaseExpenseMFinancingPlacementFee. The constructor sets localized title, date and
 * instruction texts. OnLoad then replaces the title with the home-purchase draft's expense title.
 * Refresh reads the matching home-purchase expenses from the draft unless _blockRefresh is set.
 * Next and Back write the list back through UpdateExpensesHP with the step being moved to, save
 * the draft and navigate, and only Next validates first. CountryId, StateId, City and PostalCode
 * are bindable properties that raise change notifications through SetProperty; nothing in this
 * class assigns them.
 */
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using Galvifen.Freedom7.Web.Finance1Models;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Logging;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.HomePurchaseExpanseDetails
{
    public class HomePurchaseExpenseMFMortgageDefaultInsuranceViewModel : HPBaseExpenseViewModel<HomePurchaseExpenseModel>
    {
        private string _expenseDateTitle;
        /// <summary>
        /// Bound header text for the date field, filled from the EXPENSES_TITLE key in the
        /// constructor.
        /// </summary>
        public string ExpenseDateTitle
        {
            get => _expenseDateTitle;
            set => SetProperty(ref _expenseDateTitle, value);
        }

        private string _expenseInstruction;
        /// <summary>
        /// Bound instruction text, filled in the constructor from a literal key rather than a
        /// LocalizationKeys constant.
        /// </summary>
        public string ExpenseInstruction
        {
            get => _expenseInstruction;
            set => SetProperty(ref _expenseInstruction, value);
        }

        private int _countryId;
        public int CountryId
        {
            get => _countryId;
            set => SetProperty(ref _countryId, value);
        }
        private int _stateId;
        public int StateId
        {
            get => _stateId;
            set => SetProperty(ref _stateId, value);
        }
        private string _city;
        public string City
        {
            get => _city;
            set => SetProperty(ref _city, value);
        }
        private string _postalCode;
        public string PostalCode
        {
            get => _postalCode;
            set => SetProperty(ref _postalCode, value);
        }

        public HomePurchaseExpenseMFMortgageDefaultInsuranceViewModel()
        {
            // This title shows only until OnLoad runs, because OnLoad overwrites Title from the
            // draft.
            Title = TextSource.GetText(LocalizationKeys.MORTGAGE_FINANCING_DEFAULT_INSURANCE_TITLE);

            ExpenseDateTitle = TextSource.GetText(LocalizationKeys.EXPENSES_TITLE);
            ExpenseInstruction = TextSource.GetText("VJUMTNXFBQYUTQDU");
        }

        protected override async Task OnLoad()
        {
            // When HPDraftState is null, Title becomes null rather than keeping the constructor's
            // text.
            Title = HPDraftState?.HPExpanseTitle;

            await base.OnLoad();
        }

        protected override Task OnRefresh()
        {
            if (_blockRefresh)
            {
                return base.OnRefresh();
            }
            // The null-conditional chain passes null to RefreshExpenses when the parameter or its
            // DraftState is missing.
            var expenses = _parameter?.DraftState?.GetHomePurchaseExpenses(ExpenseType.HomePurchaseExpenseMFinancingPlacementFee);
            RefreshExpenses(expenses);
            
            return base.OnRefresh();
        }

        protected override async Task UpdateDraft()
        {
            // Uses the home-purchase update, UpdateExpensesHP, with no step; OnNext and OnBack add
            // one.
            _parameter.DraftState.UpdateExpensesHP(Expenses, ExpenseType.HomePurchaseExpenseMFinancingPlacementFee);
        }
        protected override async Task OnNext()
        {
            // Base validation sets IsValid; when it is false the page neither saves nor navigates.
            await base.OnNext();
            if (!IsValid)
            {
                return;
            }
            try
            {
                IsBusy = true;

                // The draft is updated with the next step and saved before Next is awaited.
                _parameter.DraftState.UpdateExpensesHP(Expenses, ExpenseType.HomePurchaseExpenseMFinancingPlacementFee, _pageNodeManager.NextStep);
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

                // Back saves the list with the previous step even when it has not been validated.
                _parameter.DraftState.UpdateExpensesHP(Expenses, ExpenseType.HomePurchaseExpenseMFinancingPlacementFee, _pageNodeManager.PreviousStep);
                await SaveDraft();

                await _pageNodeManager.Back(this, _parameter);
            }
            finally
            {
                // Reset in finally so a failed save or navigation does not leave the page marked
                // busy.
                IsBusy = false;
            }
        }
    }
}
