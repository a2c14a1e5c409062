/*
 * Holds display text for one screen, keyed by policy, screen and mobile screen ID.
 */
namespace Galvifen.Freedom7.Mobile.Services.DTO
{
    public class ScreenTextModel
    {
        public int PolicyID { get; set; }

        public string ScreenID { get; set; }

        public string MobileScreenID { get; set; }

        public string DisplayText { get; set; }
    }
}
