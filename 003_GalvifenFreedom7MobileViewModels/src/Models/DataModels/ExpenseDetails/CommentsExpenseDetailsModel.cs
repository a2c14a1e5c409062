namespace Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails
{
    /// <summary>
    /// An expense card that also requires a comment.
    /// </summary>
    public class CommentsExpenseDetailsModel : ExpenseDetailsModel
    {
        public override BaseExpenseModel ExpenseModel { get; set; } = new CommentsBaseExpenseModel();

        public CommentsBaseExpenseModel CommentsExpenseModel
        {
            get => ExpenseModel as CommentsBaseExpenseModel;
            set => ExpenseModel = value;
        }
    }
}
