/*
 * Group of questions on a page, with id, title and position.
 */
namespace Galvifen.Freedom7.Mobile.Services.DTO.PRA
{
    public class PraGroup
    {
        public int GroupId { get; set; }

        public string Title { get; set; }

        public string Position { get; set; }
    }
}
