/*
 * View model for one home-purchase claim page that edits the draft's expenses of type
 * MFMortgageAppraisalFee. On refresh it resets the closing date to now and, unless refresh is
 * blocked, reloads that expense type from the draft into the inherited Expenses collection. On
 * Next, Back and UpdateDraft it writes Expenses back into the draft. Next and Back also record the
 * step the draft moves to, save the draft and then navigate through the page node manager, in that
 * order. The location properties are plain bindable values with change notification.
 */
using System;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using System.Collections.Generic;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.Services.DTO.Dictionary;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Web.Finance1Models;
using Microsoft.AppCenter.Crashes;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.HomePurchaseExpanseDetails
{
    /// <summary>
    /// Expenses, _parameter, _pageNodeManager, _blockRefresh, IsValid and SaveDraft come from the
    /// HPBaseExpenseViewModel base, specialised here for HomePurchaseExpenseModel.
    /// </summary>
    public class HomePurchaseExpenseMFMortgageAppraisalFeeViewModel : HPBaseExpenseViewModel<HomePurchaseExpenseModel>
    {
        #region Dependency Injection
        private IDialogService _dialogService;
        #endregion

        #region Properties
        private DateModel _closingDate;
        private string _expenseDateTitle;
        private string _expenseInstruction;

        private int _countryId;
        private int _stateId;
        private string _city;
        private string _postalCode;
        #endregion
        #region Constructor
        public HomePurchaseExpenseMFMortgageAppraisalFeeViewModel(IDialogService dialogService)
        {
            Title = TextSource.GetText("MORTGAGE_FINANCING_APPRAISAL_FEE_TITLE");
            ExpenseDateTitle = TextSource.GetText("EXPENSES_TITLE");
            ExpenseInstruction = TextSource.GetText("VJUMTNXFBQYUTQDU");
            // The injected dialog service is used only for this first ClosingDate; every later
            // ClosingDate gets its service from the DialogService getter.
            ClosingDate = new DateModel(dialogService);
        }
        #endregion
        public IDialogService DialogService
        {
            // The service is resolved from the MvvmCross IoC container on first access and then
            // cached in the field.
            get { return _dialogService ?? (_dialogService = MvvmCross.Mvx.IoCProvider.Resolve<IDialogService>()); }
        }
        public DateModel ClosingDate
        {
            get { return _closingDate; }
            set { SetProperty(ref _closingDate, value); }
        }
        public string ExpenseDateTitle
        {
            get { return _expenseDateTitle; }
            set { SetProperty(ref _expenseDateTitle, value); }
        }
        public string ExpenseInstruction
        {
            get { return _expenseInstruction; }
            set { SetProperty(ref _expenseInstruction, value); }
        }
        public int CountryId
        {
            get { return _countryId; }
            set { SetProperty(ref _countryId, value); }
        }

        public int StateId
        {
            get { return _stateId; }
            set { SetProperty(ref _stateId, value); }
        }

        public string City
        {
            get { return _city; }
            set { SetProperty(ref _city, value); }
        }
        public string PostalCode
        {
            get { return _postalCode; }
            set { SetProperty(ref _postalCode, value); }
        }

        #region Overrided Members
        protected override async Task OnLoad()
        {
            await base.OnLoad();
        }

        protected override Task OnRefresh()
        {
            // ClosingDate is replaced on every refresh, even a blocked one, so the date shown
            // always resets to the current time.
            ClosingDate = new DateModel(DialogService)
            {
                Date = DateTime.Now,
            };

            // When refresh is blocked, the expenses in memory are kept and not overwritten from
            // the draft.
            if (_blockRefresh)
            {
                return base.OnRefresh();
            }

            // If _parameter or DraftState is null, the null-conditional chain passes null to
            // RefreshExpenses.
            IEnumerable<HomePurchaseExpenseModel> list = _parameter?.DraftState?.GetHomePurchaseExpenses(ExpenseType.MFMortgageAppraisalFee);
            RefreshExpenses(list);

            return base.OnRefresh();
        }
        protected override async Task UpdateDraft()
        {
            // Stores the expenses without a step argument, unlike Next and Back.
            _parameter.DraftState.UpdateExpensesHP(Expenses, ExpenseType.MFMortgageAppraisalFee);
        }

        protected override async Task OnNext()
        {
            await base.OnNext();

            // Nothing is saved and no navigation happens when the inherited validation state is
            // invalid after base.OnNext.
            if (!IsValid) return;

            try
            {
                IsBusy = true;

                // The expenses and the next step go into the draft before SaveDraft, so the saved
                // draft already holds this page's edits when the next page opens.
                _parameter.DraftState.UpdateExpensesHP(Expenses, ExpenseType.MFMortgageAppraisalFee, _pageNodeManager.NextStep);

                await SaveDraft();

                await _pageNodeManager.Next(this, _parameter, true);
            }
            finally
            {
                // IsBusy is cleared even if saving or navigation throws; the exception still
                // propagates to the caller.
                IsBusy = false;
            }
        }

        protected override async Task OnBack()
        {
            try
            {
                IsBusy = true;

                // Going back skips validation, so the current entries are stored with the previous
                // step and saved, whether or not they are valid.
                _parameter.DraftState.UpdateExpensesHP(Expenses, ExpenseType.MFMortgageAppraisalFee, _pageNodeManager.PreviousStep);
                await SaveDraft();

                await _pageNodeManager.Back(this, _parameter);
            }
            finally
            {
                IsBusy = false;
            }
        }
        #endregion
    }
}
