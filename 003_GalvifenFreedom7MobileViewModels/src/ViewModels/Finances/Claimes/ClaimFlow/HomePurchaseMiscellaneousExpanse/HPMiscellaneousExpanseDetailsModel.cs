/*
 * Holds the data for one home-purchase miscellaneous expense entry and the rules that validate it.
 * The details model keeps a single ExpenseModel, which starts as a CommentsBaseExpenseModel. It
 * exposes that model through two typed properties that cast it, and setting either one replaces
 * the shared model. The expense model requires a service start date and a positive amount. It
 * re-checks them whenever the date range or amount objects raise PropertyChanged.
 */
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using System.ComponentModel.DataAnnotations;
namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.HomePurchaseMiscellaneousExpanse
{
    #region New implementation

    public class HPMiscellaneousExpanseDetailsModel : ExpenseDetailsModel
    {


        public override BaseExpenseModel ExpenseModel { get; set; } = new CommentsBaseExpenseModel();

        public HPMiscellaneousExpanseExpenseModel HPMiscellaneousExpenseModel
        {
            // The as cast yields null whenever the stored model isn't an
            // HPMiscellaneousExpanseExpenseModel, so callers must handle null.
            get { return ExpenseModel as HPMiscellaneousExpanseExpenseModel; }
            set { ExpenseModel = value; }
        }

        private string _header;
        public string Header
        {
            get { return _header; }
            set { SetProperty(ref _header, value); }
        }

        public CommentsBaseExpenseModel CommentsExpenseModel
        {
            get { return ExpenseModel as CommentsBaseExpenseModel; }
            set { ExpenseModel = value; }
        }

        public HPMiscellaneousExpanseDetailsModel()
        {
            Header = TextSource.GetText("FINANCECOMMENTS_COLUMNCOMMENTS");
        }

    }

    public class HPMiscellaneousExpanseExpenseModel : BaseExpenseModel
    {
        public HPMiscellaneousExpanseExpenseModel() : base()
        {
        }

        /// <summary>
        /// Triggers are hooked before the rules are added, and both come from the overrides below.
        /// </summary>
        protected override void InitializeValidation()
        {
            var dialogService = MvvmCross.Mvx.IoCProvider.Resolve<Contracts.IDialogService>();
            SetupValidationTriggers();
            AddValidationRules();
        }

        public override void AddValidationRules()
        {
            Validator.AddRequiredRule(() => ValidDateRange.StartDate, TextSource.GetText("PLEASE_ENTER_SERVICE_DATE"));
            // An amount of 0 or below fails, so 0.00 is rejected while 0.01 passes.
            Validator.AddRule(nameof(ValidAmount.Amount),
                () => MvvmValidation.RuleResult.Assert(ValidAmount.Amount > 0, TextSource.GetText("VALID_AMOUNT_REQUIRED")));
        }

        protected override void SetupValidationTriggers()
        {
            ValidDateRange.PropertyChanged += Validation_PropertyChanged;
            ValidAmount.PropertyChanged += Validation_PropertyChanged;
        }

        /// <summary>
        /// This must detach exactly the handlers that SetupValidationTriggers attached, or the date
        /// range and amount objects keep calling back into this model.
        /// </summary>
        protected override void TeardownValidationTriggers()
        {
            ValidDateRange.PropertyChanged -= Validation_PropertyChanged;
            ValidAmount.PropertyChanged -= Validation_PropertyChanged;
        }
    }
    #endregion
}
