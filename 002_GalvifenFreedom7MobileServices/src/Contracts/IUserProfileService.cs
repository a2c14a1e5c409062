/*
 * Declares asynchronous user profile operations, none taking a user id: reading and updating the
 * profile, changing and confirming email, changing the password and listing banks. Only
 * UserHasBankInfo takes a move id.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.DTO.UserProfile;

namespace Galvifen.Freedom7.Mobile.Services.Contracts
{
    public interface IUserProfileService
    {
        Task<UserProfileInfo> GetUserProfile();
        Task<string> ChangeEmail(ChangeEmailModel email);
        Task<bool> ConfirmEmail(ChangeEmailConfirmationModel email);
        Task<bool> UpdatePassword(ChangePasswordModel password);
        Task UpdateUserProfile(UserProfileInfo userProfile);

        Task<List<BankInfo>> GetAllBanks();

        Task<string> UserHasBankInfo(int moveId);
    }
}
