namespace Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.SubmitClaim
{
    /// <summary>
    /// Summary card data for a privately-owned vehicle expense: the general card with the amount,
    /// the kilometres driven and the driver.
    /// </summary>
    public class PmvpExpenseSummaryModel : ExpenseSummaryModel
    {
        private decimal _amount;
        private string _kmDrivenFormatted;
        private string _driversName;

        public decimal Amount
        {
            get => _amount;
            set => SetProperty(ref _amount, value);
        }

        public string KmDrivenFormatted
        {
            get => _kmDrivenFormatted;
            set => SetProperty(ref _kmDrivenFormatted, value);
        }

        public string DriversName
        {
            get => _driversName;
            set => SetProperty(ref _driversName, value);
        }
    }
}
