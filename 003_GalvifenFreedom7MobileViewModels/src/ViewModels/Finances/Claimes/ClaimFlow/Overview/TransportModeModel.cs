/*
 * Pairs a display title with a TransportMode value for listing transport modes.
 */
namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview
{
    public class TransportModeModel
    {
        public string Title { get; set; }
        public TransportMode Type { get; set; }
    };
}
