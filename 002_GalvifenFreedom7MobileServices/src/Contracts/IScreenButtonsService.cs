/*
 * Loads, asynchronously, the list of screen buttons for one claim of one move.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.DTO;

namespace Galvifen.Freedom7.Mobile.Services.Contracts
{
    public interface IScreenButtonsService
    {
        Task<List<ScreenButton>> GetSessionsAsync(int moveId, int claimId);
    }
}
