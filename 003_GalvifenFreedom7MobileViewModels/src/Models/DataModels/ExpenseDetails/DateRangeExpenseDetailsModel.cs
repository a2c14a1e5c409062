namespace Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails
{
    /// <summary>
    /// An expense card with a start and an end date; the headers name the two dates.
    /// </summary>
    public class DateRangeExpenseDetailsModel : ExpenseDetailsModel
    {
        private string _startHeader;
        private string _endHeader;

        public override BaseExpenseModel ExpenseModel { get; set; } = new DateRangeBaseExpenseModel();

        public DateRangeBaseExpenseModel DateRangeExpenseModel
        {
            get => ExpenseModel as DateRangeBaseExpenseModel;
            set => ExpenseModel = value;
        }

        public string StartHeader { get => _startHeader; set => SetProperty(ref _startHeader, value); }
        public string EndHeader { get => _endHeader; set => SetProperty(ref _endHeader, value); }
    }
}
