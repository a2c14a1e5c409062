/*
 * Holds the title and text a tooltip page receives in Prepare.
 */
namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Trips.Tooltip
{
    public class PageInfoParameter
    {
        public string Text { get; set; }

        public string Title { get; set; }
    }
}
