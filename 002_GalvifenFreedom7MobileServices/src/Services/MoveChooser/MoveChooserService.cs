using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Constants;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveChooser;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.Services.Services.BaseHttp;

namespace Galvifen.Freedom7.Mobile.Services.Services.MoveChooser
{
    public class MoveChooserService : BaseHttpService, IMoveChooserService
    {
        /// <summary>
        /// Get list of all moves
        /// </summary>
        /// <returns>List of all available moves</returns>
        public Task<List<MoveChooserItem>> GetAllMoves()
        {
            var url = UrlConstants.GetAllMoves;
            return HttpService.Get<List<MoveChooserItem>>(url);
        }

        /// <summary>
        /// Get current selected move
        /// </summary>
        /// <returns>Selected move</returns>
        public async Task<MoveChooserItem> GetCurrentMove()
        {
            // Returns AppSettings.CurrentMove when set; otherwise reads the current move from the
            // server's IsCurrent flag, fetching the whole list.
            if (AppSettings.CurrentMove != null)
                return AppSettings.CurrentMove;

            List<MoveChooserItem> moves = await GetAllMoves();

            // Null when no move is flagged current; if several are, the first in server order
            // wins.
            return moves.FirstOrDefault(m => m.IsCurrent);
        }

        /// <summary>
        /// Set the current selected move
        /// </summary>
        public Task SetCurrentMove(MoveChooserItem item)
        {

            // Stores the choice in local settings only; no server call is made, so it completes at
            // once.
            AppSettings.CurrentMove = item;

            return Task.FromResult(0);
        }
    }
}
