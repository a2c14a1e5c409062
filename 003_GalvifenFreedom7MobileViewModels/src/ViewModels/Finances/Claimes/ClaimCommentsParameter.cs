/*
 * Carries the comment text, read-only flag and optional title for the comment screen.
 */
namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes
{
    public class ClaimCommentsParameter
    {
        public string Comment { get; set; }

        public bool IsReadOnly { get; set; }

        public string Title { get; set; }
    }
}
