/*
 * Stores the submission state and a string value for a move.
 */
namespace Galvifen.Freedom7.Mobile.Services.DTO.PRA
{
    public class Pra
    {
        public int MoveId { get; set; }

        public string MoveType { get; set; }

        public bool Submited { get; set; }

        public string Value { get; set; }
    }
}
