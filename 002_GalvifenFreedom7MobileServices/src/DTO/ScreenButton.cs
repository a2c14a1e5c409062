/*
 * Pairs a web screen ID and a mobile screen ID with a single button ID.
 */
namespace Galvifen.Freedom7.Mobile.Services.DTO
{
    public class ScreenButton
    {
        public string WebScreenID { get; set; }

        public string MobileScreenID { get; set; }

        public string ButtonID { get; set; }
    }
}
