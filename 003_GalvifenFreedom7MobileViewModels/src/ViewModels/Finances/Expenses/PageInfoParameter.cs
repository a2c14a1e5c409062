/*
 * Carries the text that the tooltip screen shows as its body.
 */
namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Expenses
{
    public class PageInfoParameter
    {
        public string Text { get; set; }
    }
}
