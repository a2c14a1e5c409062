/*
 * Expense row for driving a personal vehicle to the destination. It tracks the distance in
 * Promiles and whether an airfare quote is required. Each of those setters first recomputes
 * IsReceiptRequired, then SetInstruction, which reads that result, so the order of the two calls
 * matters. The IsReceiptRequired setter also turns the receipt's AlwaysValid flag on or off.
 */
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Pmv
{
    public class PmvToDestExpenseDetailsModel : PmvExpenseDetailsModel
    {
        /// <summary>
        /// Fixed at true for this model.
        /// </summary>
        public bool IsPromilesAutoFill => true;

        private bool _requiresAirfairQuote;
        public bool RequiresAirfareQuote
        {
            get { return _requiresAirfairQuote; }
            set
            {
                // Plain field assignment with no change notification; only the receipt and
                // instruction state are refreshed.
                _requiresAirfairQuote = value;
                SetIsReceiptRequired();
                SetInstruction();
            }
        }

        private int _promiles;
        public int Promiles
        {
            get { return _promiles; }
            set
            {
                SetProperty(ref _promiles, value);
                // Fills the localized pattern with the new value, for example 650.
                PromilesFormatted = string.Format(TextSource.GetText("DYNAMIC_PROMILES_FORMATED"), value);
                SetIsReceiptRequired();
                SetInstruction();
            }
        }

        private string _promilesFormatted;
        public string PromilesFormatted
        {
            get { return _promilesFormatted; }
            set { SetProperty(ref _promilesFormatted, value); }
        }

        private string _zeroDistanceMessage;
        public string ZeroDistanceMessage
        {
            get { return _zeroDistanceMessage; }
            set
            {
                SetProperty(ref _zeroDistanceMessage, value);
            }
        }

        private bool _isReceiptRequired;
        public bool IsReceiptRequired
        {
            get { return _isReceiptRequired; }
            set
            {
                SetProperty(ref _isReceiptRequired, value);
                // When no receipt is needed, receipt validation is switched off.
                ExpenseReceiptModel.AlwaysValid = !_isReceiptRequired;
            }
        }

        public ValidDistanceDriven ValidDistanceDriven { get; set; } = new ValidDistanceDriven();

        // This attribute is overriden because on the to base destinations the model
        // must take into account one more parameter, in order to make the destination
        // distance validations correctly,
        public override BaseExpenseModel ExpenseModel { get; set; } = new PmvToDestBaseExpenseModel();

        public PmvToDestExpenseDetailsModel() : base()
        {

        }

        private void SetInstruction()
        {
            // Cleared first so a stale zero-distance message never outlives a change.
            ZeroDistanceMessage = string.Empty;

            if (IsReceiptRequired)
            {
                ZeroDistanceMessage = string.Empty;
                ExpenseReceiptModel.PromilesInstruction = TextSource.GetText("OUR_SYSTEM_INDICATE");
            }
            else
            {
                // With zero distance and no receipt needed, the message shows only when both dates
                // are set; otherwise PromilesInstruction keeps its earlier value.
                if(Promiles == 0)
                {
                    // This validation where left to clarify the message windows of this container
                    if(ExpenseModel.ValidDateRange.StartDate != null && ExpenseModel.ValidDateRange.EndDate != null)
                    {
                        ZeroDistanceMessage = TextSource.GetText("YOUR_KILOMETER_ALLOWENCE");
                        ExpenseReceiptModel.PromilesInstruction = string.Empty;
                    }
                }
            }
        }

        private void SetIsReceiptRequired()
        {
            // Needs both 600 or more and a required airfare quote: 600 with a quote gives true,
            // 599 with a quote gives false, and 800 without a quote gives false.
            IsReceiptRequired = Promiles > 599 && RequiresAirfareQuote;
        }
    }
}
