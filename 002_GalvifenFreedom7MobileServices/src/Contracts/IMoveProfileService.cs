/*
 * Reads a move's profile by id, and writes an updated profile back for that id.
 */
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.Services.Contracts
{
    public interface IMoveProfileService
    {
        Task<MoveProfile> GetMoveProfile(int moveId);
        Task UpdateMoveProfile(int moveId, MoveProfile moveProfile);
    }
}
