namespace Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails
{
    /// <summary>
    /// A trip to the vehicle depot, with the distance driven.
    /// </summary>
    public class TravelPmvDepotExpenseModel : ExpenseDetailsModel
    {
        public ValidDistanceDriven ValidDistanceDriven { get; } = new ValidDistanceDriven();
    }
}
