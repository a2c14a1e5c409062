/*
 * Records whether the consent for a move has been submitted.
 */
namespace Galvifen.Freedom7.Mobile.Services.DTO.PRA
{
    public class ConsentInfo
    {
        public string MoveId { get; set; }

        public bool ConsentSubmited { get; set; }
    }
}
