namespace Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.SubmitClaim
{
    /// <summary>
    /// Summary card data for a personal motor vehicle expense: the general card with the vehicle
    /// type, the province of registration and the kilometres driven.
    /// </summary>
    public class PmvExpenseSummaryModel : ExpenseSummaryModel
    {
        private string _vehicleType;
        private string _provinceOfRegistration;
        private string _promilesFormatted;
        private decimal _promilesAmount;

        public string VehicleType
        {
            get => _vehicleType;
            set => SetProperty(ref _vehicleType, value);
        }

        public string ProvinceOfRegistration
        {
            get => _provinceOfRegistration;
            set => SetProperty(ref _provinceOfRegistration, value);
        }

        public string PromilesFormatted
        {
            get => _promilesFormatted;
            set => SetProperty(ref _promilesFormatted, value);
        }

        public decimal PromilesAmount
        {
            get => _promilesAmount;
            set => SetProperty(ref _promilesAmount, value);
        }
    }
}
