/*
 * Six claim-flow pages, one for each of six expense types, all holding date-range expenses. Each
 * page fills its list from the shared draft state on refresh. It writes the list back into the
 * draft under the same type when the draft is updated, on Next and on Back. Every expense, whether
 * added through the ExpenseAdded event or reloaded from the draft, gets a start caption, an empty
 * end caption and a hidden location field. Next stops when IsValid is false and otherwise stores,
 * saves and navigates. Back stores and saves without checking, and both keep IsBusy set until they
 * finish.
 */
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using System.Threading.Tasks;
using Galvifen.Freedom7.Web.Finance1Models;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.TDRAExpenses


{
    /// <summary>
    /// ExpenseType.MortgageInterest appears in OnRefresh, UpdateDraft, OnNext and OnBack, and all
    /// four must name the same type, or the page would load one type's expenses and store them
    /// under another.
    /// </summary>
    public class MortgageInterestViewModel : BaseExpenseViewModel<DateRangeExpenseDetailsModel>
    {
        public MortgageInterestViewModel() : base()
        {
            // The handler is attached once per instance in the constructor, so every expense
            // raised through ExpenseAdded afterwards gets the same caption and hidden location as
            // the items OnRefresh loads.
            ExpenseAdded += MortgageInterestViewModel_ExpenseAdded;
        }

        /// <summary>
        /// Adjusts the added expense in place: the start caption comes from the
        /// CLAIMS_DATES_OF_SERVICE text, the end caption is set to an empty string and the location
        /// field is hidden.
        /// </summary>
        private void MortgageInterestViewModel_ExpenseAdded(object sender, DateRangeExpenseDetailsModel e)
        {
           
         
                e.DateRangeExpenseModel.ValidDateRange.StartTitle = TextSource.GetText("CLAIMS_DATES_OF_SERVICE");
                e.DateRangeExpenseModel.ValidDateRange.EndTitle = "";
                e.ExpenseModel.ShowExpenseLocation = false;

            
        }

        /// <summary>
        /// The title is set before the base load is awaited, so it is already in place while the
        /// base load runs.
        /// </summary>
        protected override async Task OnLoad()
        {
            this.Title = TextSource.GetText("TITLE_MORTGAGE_INTEREST");
            await base.OnLoad();
        }

        /// <summary>
        /// This method is not async and returns the base's task directly, so an exception from
        /// GetDateRangeExpenses or RefreshExpenses is thrown to the caller at once instead of being
        /// carried in the returned task.
        /// </summary>
        protected override Task OnRefresh()
        {
            // While _blockRefresh is set, the draft is not read and no captions are reapplied;
            // only the base refresh runs.
            if (_blockRefresh)
            {
                return base.OnRefresh();
            }

            // If the draft holds no mortgage interest expenses and returns an empty list, the loop
            // does nothing and RefreshExpenses still receives that empty list.
            var list = this._parameter.DraftState.GetDateRangeExpenses(ExpenseType.MortgageInterest);

            foreach (var item in list)
            {
                // Reloaded items take their caption from the CLAIMS_DATEOFSERVICETITLE key, while
                // newly added items in the handler take it from CLAIMS_DATES_OF_SERVICE.
                item.DateRangeExpenseModel.ValidDateRange.StartTitle = TextSource.GetText("CLAIMS_DATEOFSERVICETITLE");
                item.DateRangeExpenseModel.ValidDateRange.EndTitle = "";
               item. ExpenseModel.ShowExpenseLocation = false;
             
            }

            // The captions and the location flag are set before RefreshExpenses is called, so the
            // items it receives already carry them.
            this.RefreshExpenses(list);
            return base.OnRefresh();
        }

        /// <summary>
        /// Stores the current Expenses under MortgageInterest without a step argument. The body has
        /// no await, so it runs to the end at once and returns a completed task.
        /// </summary>
        protected override async Task UpdateDraft()
        {
            this._parameter.DraftState.UpdateExpenses(this.Expenses, ExpenseType.MortgageInterest);
        }

        /// <summary>
        /// The base step is awaited first and IsValid is read only after it. When IsValid is false,
        /// nothing is written, saved or navigated, and IsBusy is never touched.
        /// </summary>
        protected override async Task OnNext()
        {
            await base.OnNext();

            if (!IsValid)
            {
                return;
            }

            // IsBusy is cleared in finally, so a throw from the update, the save or the navigation
            // still leaves the page not busy, while the exception itself propagates.
            try
            {
                IsBusy = true;
                // The expenses and NextStep go into the draft before SaveDraft is awaited, so the
                // save runs after they are written, and navigation starts only once the save
                // completes.
                this._parameter.DraftState.UpdateExpenses(this.Expenses, ExpenseType.MortgageInterest, _pageNodeManager.NextStep);
                await SaveDraft();
                await _pageNodeManager.Next(this, _parameter, true);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Unlike OnNext, going back runs no validation, so expenses that would fail the check are
        /// still written with PreviousStep and saved before leaving.
        /// </summary>
        protected override async Task OnBack()
        {
            try
            {
                IsBusy = true;
                this._parameter.DraftState.UpdateExpenses(this.Expenses, ExpenseType.MortgageInterest, _pageNodeManager.PreviousStep);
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
    /// This page follows the same flow as the mortgage interest page, with
    /// ExpenseType.PropertyInsurance in every read and write of the draft and
    /// TITLE_PROPERTY_INSURANCE as its title key.
    /// </summary>
    public class PropertyInsuranceViewModel : BaseExpenseViewModel<DateRangeExpenseDetailsModel>
    {
        public PropertyInsuranceViewModel() : base()
        {
            ExpenseAdded += PropertyInsuranceViewModel_ExpenseAdded;
        }

        /// <summary>
        /// Runs for each expense added after construction and gives it the same caption, blank end
        /// caption and hidden location that OnRefresh applies to stored items.
        /// </summary>
        private void PropertyInsuranceViewModel_ExpenseAdded(object sender, DateRangeExpenseDetailsModel e)
        {


            e.DateRangeExpenseModel.ValidDateRange.StartTitle = TextSource.GetText("CLAIMS_DATES_OF_SERVICE");
            e.DateRangeExpenseModel.ValidDateRange.EndTitle = "";
            e.ExpenseModel.ShowExpenseLocation = false;


        }

        protected override async Task OnLoad()
        {
            this.Title = TextSource.GetText("TITLE_PROPERTY_INSURANCE");
            await base.OnLoad();
        }

        /// <summary>
        /// When _blockRefresh is false, every stored PropertyInsurance item is given its caption
        /// again before RefreshExpenses. When it is true, only the base refresh runs.
        /// </summary>
        protected override Task OnRefresh()
        {
            if (_blockRefresh)
            {
                return base.OnRefresh();
            }

            var list = this._parameter.DraftState.GetDateRangeExpenses(ExpenseType.PropertyInsurance);

            foreach (var item in list)
            {
                item.DateRangeExpenseModel.ValidDateRange.StartTitle = TextSource.GetText("CLAIMS_DATEOFSERVICETITLE");
                item.DateRangeExpenseModel.ValidDateRange.EndTitle = "";
                item.ExpenseModel.ShowExpenseLocation = false;
            }
            this.RefreshExpenses(list);

            return base.OnRefresh();
        }

        /// <summary>
        /// Passes no step, where OnNext and OnBack pass NextStep and PreviousStep to the same
        /// UpdateExpenses call.
        /// </summary>
        protected override async Task UpdateDraft()
        {
            this._parameter.DraftState.UpdateExpenses(this.Expenses, ExpenseType.PropertyInsurance);
        }

        protected override async Task OnNext()
        {
            await base.OnNext();

            // A failed check returns before the try block, so the draft and the busy flag stay as
            // they were.
            if (!IsValid)
            {
                return;
            }

            try
            {
                IsBusy = true;
                this._parameter.DraftState.UpdateExpenses(this.Expenses, ExpenseType.PropertyInsurance, _pageNodeManager.NextStep);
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
                // The draft is written and saved even when the expenses would not pass validation,
                // since going back skips the check.
                this._parameter.DraftState.UpdateExpenses(this.Expenses, ExpenseType.PropertyInsurance, _pageNodeManager.PreviousStep);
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
    /// This page follows the same flow as the other date-range pages here, with
    /// ExpenseType.PropertyMaintenance as its type and TITLE_PROPERTY_MAINTANANCE as its title key.
    /// </summary>
    public class PropertyMaintenanceViewModel : BaseExpenseViewModel<DateRangeExpenseDetailsModel>
    {
        public PropertyMaintenanceViewModel() : base()
        {
            ExpenseAdded += PropertyMaintenanceViewModel_ExpenseAdded;
        }

        private void PropertyMaintenanceViewModel_ExpenseAdded(object sender, DateRangeExpenseDetailsModel e)
        {


            e.DateRangeExpenseModel.ValidDateRange.StartTitle = TextSource.GetText("CLAIMS_DATES_OF_SERVICE");
            e.DateRangeExpenseModel.ValidDateRange.EndTitle = "";
            e.ExpenseModel.ShowExpenseLocation = false;


        }

        protected override async Task OnLoad()
        {
            this.Title = TextSource.GetText("TITLE_PROPERTY_MAINTANANCE");
            await base.OnLoad();
        }

        /// <summary>
        /// Returns the base task directly rather than awaiting it, so the reload and caption steps
        /// finish before the base refresh is even started.
        /// </summary>
        protected override Task OnRefresh()
        {
            if (_blockRefresh)
            {
                return base.OnRefresh();
            }

            var list = this._parameter.DraftState.GetDateRangeExpenses(ExpenseType.PropertyMaintenance);

            foreach (var item in list)
            {
                item.DateRangeExpenseModel.ValidDateRange.StartTitle = TextSource.GetText("CLAIMS_DATEOFSERVICETITLE");
                item.DateRangeExpenseModel.ValidDateRange.EndTitle = "";
                item.ExpenseModel.ShowExpenseLocation = false;
            }
            this.RefreshExpenses(list);

            return base.OnRefresh();
        }

        /// <summary>
        /// Writes the list into the draft state only; nothing here calls SaveDraft.
        /// </summary>
        protected override async Task UpdateDraft()
        {
            this._parameter.DraftState.UpdateExpenses(this.Expenses, ExpenseType.PropertyMaintenance);
        }

        protected override async Task OnNext()
        {
            await base.OnNext();

            if (!IsValid)
            {
                return;
            }

            try
            {
                IsBusy = true;
                // Stores first, then awaits the save, then navigates; a throw from the save skips
                // navigation, and the finally block still clears IsBusy.
                this._parameter.DraftState.UpdateExpenses(this.Expenses, ExpenseType.PropertyMaintenance, _pageNodeManager.NextStep);
                await SaveDraft();
                await _pageNodeManager.Next(this, _parameter, true);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Going back needs no valid input and writes PreviousStep into the draft before saving.
        /// </summary>
        protected override async Task OnBack()
        {
            try
            {
                IsBusy = true;
                this._parameter.DraftState.UpdateExpenses(this.Expenses, ExpenseType.PropertyMaintenance, _pageNodeManager.PreviousStep);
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
    /// This page uses ExpenseType.TaxesPropertySchool in all four draft reads and writes, and
    /// TITLE_TAXES_PROPERTY for its title; otherwise it matches the other date-range pages.
    /// </summary>
    public class TaxesPropertySchoolViewModel : BaseExpenseViewModel<DateRangeExpenseDetailsModel>
    {
        public TaxesPropertySchoolViewModel() : base()
        {
            ExpenseAdded += TaxesPropertySchoolViewModel_ExpenseAdded;
        }

        /// <summary>
        /// Gives added expenses the CLAIMS_DATES_OF_SERVICE caption, an empty end caption and a
        /// hidden location.
        /// </summary>
        private void TaxesPropertySchoolViewModel_ExpenseAdded(object sender, DateRangeExpenseDetailsModel e)
        {


            e.DateRangeExpenseModel.ValidDateRange.StartTitle = TextSource.GetText("CLAIMS_DATES_OF_SERVICE");
            e.DateRangeExpenseModel.ValidDateRange.EndTitle = "";
            e.ExpenseModel.ShowExpenseLocation = false;


        }

        protected override async Task OnLoad()
        {
            this.Title = TextSource.GetText("TITLE_TAXES_PROPERTY");
            await base.OnLoad();
        }

        protected override Task OnRefresh()
        {
            if (_blockRefresh)
            {
                return base.OnRefresh();
            }

            // Reloads the stored school and property tax items each time the flag allows a
            // refresh, then reapplies the captions to each one.
            var list = this._parameter.DraftState.GetDateRangeExpenses(ExpenseType.TaxesPropertySchool);

            foreach (var item in list)
            {
                item.DateRangeExpenseModel.ValidDateRange.StartTitle = TextSource.GetText("CLAIMS_DATEOFSERVICETITLE");
                item.DateRangeExpenseModel.ValidDateRange.EndTitle = "";
                item.ExpenseModel.ShowExpenseLocation = false;
            }
            this.RefreshExpenses(list);
            return base.OnRefresh();
        }

        protected override async Task UpdateDraft()
        {
            this._parameter.DraftState.UpdateExpenses(this.Expenses, ExpenseType.TaxesPropertySchool);
        }

        /// <summary>
        /// Validation happens through the awaited base step, and IsValid decides whether anything
        /// is stored or saved.
        /// </summary>
        protected override async Task OnNext()
        {
            await base.OnNext();

            if (!IsValid)
            {
                return;
            }

            try
            {
                IsBusy = true;
                this._parameter.DraftState.UpdateExpenses(this.Expenses, ExpenseType.TaxesPropertySchool, _pageNodeManager.NextStep);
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
                // The draft is updated, saved and navigated back in that order, and the busy flag
                // resets whatever the outcome.
                this._parameter.DraftState.UpdateExpenses(this.Expenses, ExpenseType.TaxesPropertySchool, _pageNodeManager.PreviousStep);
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
    /// This page uses ExpenseType.RentalMobilePad in all four draft reads and writes, and
    /// TITLE_MIBILE_PAD for its title.
    /// </summary>
    public class RentalMobilePadViewModel : BaseExpenseViewModel<DateRangeExpenseDetailsModel>
    {
        public RentalMobilePadViewModel() : base()
        {
            ExpenseAdded += RentalMobilePadViewModel_ExpenseAdded;
        }

        private void RentalMobilePadViewModel_ExpenseAdded(object sender, DateRangeExpenseDetailsModel e)
        {


            e.DateRangeExpenseModel.ValidDateRange.StartTitle = TextSource.GetText("CLAIMS_DATES_OF_SERVICE");
            e.DateRangeExpenseModel.ValidDateRange.EndTitle = "";
            e.ExpenseModel.ShowExpenseLocation = false;


        }
        protected override async Task OnLoad()
        {
            this.Title = TextSource.GetText("TITLE_MIBILE_PAD");
            await base.OnLoad();
        }

        /// <summary>
        /// With _blockRefresh set, the list is left as is; otherwise it is replaced by
        /// RefreshExpenses with the items stored under RentalMobilePad.
        /// </summary>
        protected override Task OnRefresh()
        {
            if (_blockRefresh)
            {
                return base.OnRefresh();
            }

            var list = this._parameter.DraftState.GetDateRangeExpenses(ExpenseType.RentalMobilePad);

            foreach (var item in list)
            {
                item.DateRangeExpenseModel.ValidDateRange.StartTitle = TextSource.GetText("CLAIMS_DATEOFSERVICETITLE");
                item.DateRangeExpenseModel.ValidDateRange.EndTitle = "";
                item.ExpenseModel.ShowExpenseLocation = false;
            }
            this.RefreshExpenses(list);
            return base.OnRefresh();
        }

        protected override async Task UpdateDraft()
        {
            this._parameter.DraftState.UpdateExpenses(this.Expenses, ExpenseType.RentalMobilePad);
        }

        /// <summary>
        /// Same gate as the other pages: nothing after the IsValid check runs unless the base step
        /// left the page valid.
        /// </summary>
        protected override async Task OnNext()
        {
            await base.OnNext();

            if (!IsValid)
            {
                return;
            }

            try
            {
                IsBusy = true;
                this._parameter.DraftState.UpdateExpenses(this.Expenses, ExpenseType.RentalMobilePad, _pageNodeManager.NextStep);
                await SaveDraft();
                await _pageNodeManager.Next(this, _parameter, true);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Skips validation and always writes the list and PreviousStep to the draft before saving.
        /// </summary>
        protected override async Task OnBack()
        {
            try
            {
                IsBusy = true;
                this._parameter.DraftState.UpdateExpenses(this.Expenses, ExpenseType.RentalMobilePad, _pageNodeManager.PreviousStep);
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
    /// This page uses ExpenseType.Utilities in every draft read and write and TITLE_UTILITIES for
    /// its title; its flow matches the other date-range pages.
    /// </summary>
    public class UtilitiesViewModel : BaseExpenseViewModel<DateRangeExpenseDetailsModel>
    {
        public UtilitiesViewModel() : base()
        {
            ExpenseAdded += UtilitiesViewModel_ExpenseAdded;
        }

        private void UtilitiesViewModel_ExpenseAdded(object sender, DateRangeExpenseDetailsModel e)
        {


            e.DateRangeExpenseModel.ValidDateRange.StartTitle = TextSource.GetText("CLAIMS_DATES_OF_SERVICE");
            e.DateRangeExpenseModel.ValidDateRange.EndTitle = "";
            e.ExpenseModel.ShowExpenseLocation = false;


        }
        protected override async Task OnLoad()
        {
            this.Title = TextSource.GetText("TITLE_UTILITIES");
            await base.OnLoad();
        }

        /// <summary>
        /// Each allowed refresh reads the stored utilities items, gives them their captions and
        /// hidden location, and passes them to RefreshExpenses before the base refresh.
        /// </summary>
        protected override Task OnRefresh()
        {
            if (_blockRefresh)
            {
                return base.OnRefresh();
            }

            var list = this._parameter.DraftState.GetDateRangeExpenses(ExpenseType.Utilities);

            foreach (var item in list)
            {
                item.DateRangeExpenseModel.ValidDateRange.StartTitle = TextSource.GetText("CLAIMS_DATEOFSERVICETITLE");
                item.DateRangeExpenseModel.ValidDateRange.EndTitle = "";
                item.ExpenseModel.ShowExpenseLocation = false;
            }
            this.RefreshExpenses(list);
            return base.OnRefresh();
        }

        protected override async Task UpdateDraft()
        {
            this._parameter.DraftState.UpdateExpenses(this.Expenses, ExpenseType.Utilities);
        }

        /// <summary>
        /// If validation passes, the list is stored with NextStep, saved and followed by forward
        /// navigation with true as the third argument.
        /// </summary>
        protected override async Task OnNext()
        {
            await base.OnNext();

            if (!IsValid)
            {
                return;
            }

            try
            {
                IsBusy = true;
                this._parameter.DraftState.UpdateExpenses(this.Expenses, ExpenseType.Utilities, _pageNodeManager.NextStep);
                await SaveDraft();
                await _pageNodeManager.Next(this, _parameter, true);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Stores with PreviousStep and saves before navigating back, with no validity check;
        /// IsBusy is reset in finally.
        /// </summary>
        protected override async Task OnBack()
        {
            try
            {
                IsBusy = true;
                this._parameter.DraftState.UpdateExpenses(this.Expenses, ExpenseType.Utilities, _pageNodeManager.PreviousStep);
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
