using System;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using Galvifen.Freedom7.Web.Finance1Models;
using MvvmCross.Navigation;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.VehicleShipping
{
    /// <summary>   A travel pmv depot view model. </summary>
    public class TravelPmvDepotViewModel : BaseExpenseViewModel<TravelPmvDepotExpenseModel>
    {
        /// <summary>   Default constructor. </summary>
        public TravelPmvDepotViewModel() : base()
        {
            
        }

        /// <summary>   Gets the start date title. </summary>
        /// <value> The start date title. </value>
        public override string StartDateTitle => TextSource.GetText("CLAIMS_TRAVELDATESLABEL");

        /// <summary>   Gets the end date title. </summary>
        /// <value> The end date title. </value>
        public override string EndDateTitle => "";

        /// <summary>   Executes the 'load' action. </summary>
        /// <returns>   An asynchronous result. </returns>
        protected override async Task OnLoad()
        {
            // Title is set before base.OnLoad, so it is in place for anything the base load does.
            Title = TextSource.GetText("TITLE_TRAVEL_DEPOT");
            await base.OnLoad();
        }

        /// <summary>   Executes the 'refresh' action. </summary>
        /// <returns>   An asynchronous result. </returns>
        protected override async Task OnRefresh()
        {
            // While refresh is blocked, the expenses on screen are left untouched and only the
            // base refresh runs.
            if (_blockRefresh)
            {
                await base.OnRefresh();

                return;
            }

            // With no parameter or draft state this passes null to RefreshExpenses.
            var expenses = _parameter?.DraftState?.GetTravelPMVDepotExpenses(ExpenseType.TravelPmvDepot);

            RefreshExpenses(expenses);

            await base.OnRefresh();
        }

        /// <summary>   Executes the 'update draft' action. </summary>
        /// <returns>   An asynchronous result. </returns>
        protected override async Task UpdateDraft()
        {
            // Null-conditional access here means a missing parameter or draft state makes this a
            // silent no-op.
            _parameter?.DraftState?.UpdateExpenses(Expenses, ExpenseType.TravelPmvDepot);
        }

        /// <summary>   Executes the 'next' action. </summary>
        /// <returns>   An asynchronous result. </returns>
        protected override async Task OnNext()
        {
            await base.OnNext();

            // base.OnNext sets IsValid; an invalid page neither stores nor navigates.
            if (!IsValid)
                return;

            try
            {

                IsBusy = true;

                // The next step is written into the draft before it is saved, so the saved draft
                // resumes at the page being opened.
                _parameter?.DraftState?.UpdateExpenses(Expenses, ExpenseType.TravelPmvDepot, nextStep: _pageNodeManager.NextStep);

                await SaveDraft();

                await _pageNodeManager.Next(this, _parameter);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>   Executes the 'back' action. </summary>
        /// <returns>   An asynchronous result. </returns>
        protected override async Task OnBack()
        {
            try
            {
                IsBusy = true;
                // Unlike the other paths, this dereferences _parameter and DraftState directly and
                // throws if either is null.
                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.TravelPmvDepot, _pageNodeManager.PreviousStep, true);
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
