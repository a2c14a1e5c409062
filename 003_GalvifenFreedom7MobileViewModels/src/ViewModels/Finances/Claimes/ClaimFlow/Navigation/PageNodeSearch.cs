/*
 * Carries a search target step and its results (found flag, node and number) through FindPageNode
 * calls.
 */
using Galvifen.Freedom7.Web.Finance1Models;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Navigation
{
    public class PageNodeSearch
    {
        public int Number { get; set; }

        public bool IsFound { get; set; }

        public ClaimStep ClaimStep { get; set; }

        public PageNode PageNode { get; set; }
    }
}
