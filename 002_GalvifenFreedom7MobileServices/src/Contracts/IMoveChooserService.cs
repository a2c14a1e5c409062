/*
 * Lists all moves, reads the current one, and sets the current move from a chosen item.
 */
using Galvifen.Freedom7.Mobile.Services.DTO.MoveChooser;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.Services.Contracts
{
    public interface IMoveChooserService
    {
        Task<List<MoveChooserItem>> GetAllMoves();
        Task<MoveChooserItem> GetCurrentMove();
        Task SetCurrentMove(MoveChooserItem item);
    }
}
