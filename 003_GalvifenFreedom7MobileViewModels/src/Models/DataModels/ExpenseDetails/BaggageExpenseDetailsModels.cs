namespace Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails
{
    public class ValidShippingAmount : ValidProperty
    {
        private decimal _shippingAmount;

        public decimal ShippingAmount
        {
            get => _shippingAmount;
            set => SetProperty(ref _shippingAmount, value);
        }
    }

    /// <summary>
    /// Baggage the member shipped: the shipping cost is kept next to the amount.
    /// </summary>
    public class PsBaggageBaseExpenseModel : BaseExpenseModel
    {
        public ValidShippingAmount ValidShippingAmount { get; } = new ValidShippingAmount();
    }

    public class PsBaggageExpenseDetailsModel : ExpenseDetailsModel
    {
        public override BaseExpenseModel ExpenseModel { get; set; } = new PsBaggageBaseExpenseModel();

        public PsBaggageBaseExpenseModel PsBaggageModel
        {
            get => ExpenseModel as PsBaggageBaseExpenseModel;
            set => ExpenseModel = value;
        }
    }

    /// <summary>
    /// Baggage shipped by a carrier company.
    /// </summary>
    public class CsBaggageExpenseDetailsModel : ExpenseDetailsModel
    {
    }
}
