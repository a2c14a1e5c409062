/*
 * Holds one user profile, a fixed bank list and a bank-info flag in memory, and answers
 * IUserProfileService calls from them after a 250 ms delay. Changes made through ChangeEmail and
 * UpdateUserProfile stay in the instance and show up in later GetUserProfile calls.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Language;
using Galvifen.Freedom7.Mobile.Services.DTO.UserProfile;

namespace Galvifen.Freedom7.Mobile.Services.Mock.UserService
{
    public class UserProfileMock : IUserProfileService
    {
        private UserProfileInfo _userProfile;
        private List<BankInfo> _allBanks;
        private string _hasBankInfo;
        /// <summary>
        /// ChangeEmail returns this code, and it is the only value ConfirmEmail accepts.
        /// </summary>
        private string _confirmationCode = "123456";

        public UserProfileMock()
        {
            _userProfile = new UserProfileInfo
            {
                Email = "test@example.com",
                ActivateEmailNotification = true,
                LanguagePreference = Language.EN,
                SecurityQuestionId = 1,
                SecurityQuestionAnswer = "Answer 1"
            };

            _allBanks = new List<BankInfo>
            {
                new BankInfo { BankId = "1", BankName = "Some bank name" },
                new BankInfo { BankId = "2", BankName = "Some bank name" },
                new BankInfo { BankId = "3", BankName = "Some bank name" },
                new BankInfo { BankId = "4", BankName = "Some bank name" }
            };

            _hasBankInfo = "Yes";
        }

        public async Task<string> ChangeEmail(ChangeEmailModel email)
        {
            await Task.Delay(250);
            // The email changes at once, before any confirmation; ConfirmEmail only compares codes
            // and never touches the profile.
            _userProfile.Email = email.NewEmail;

            return _confirmationCode;
        }

        public async Task<bool> ConfirmEmail(ChangeEmailConfirmationModel email)
        {
            await Task.Delay(250);
            return email.ConfirmationCode == _confirmationCode;
        }

        public async Task<List<BankInfo>> GetAllBanks()
        {
            await Task.Delay(250);
            // The stored list itself is returned, so a caller's edits change what later calls see.
            return _allBanks;
        }

        public async Task<UserProfileInfo> GetUserProfile()
        {
            await Task.Delay(250);
            
            // The stored instance itself is returned, so edits made by the caller change the kept
            // profile.
            return _userProfile;
        }

        public async Task<bool> UpdatePassword(ChangePasswordModel password)
        {
            await Task.Delay(250);
            // Any input is accepted.
            return true;
        }

        public Task UpdateUserProfile(UserProfileInfo userProfile)
        {
            // The stored reference is replaced with the caller's object rather than copied field
            // by field.
            _userProfile = userProfile;

            return Task.Delay(250);
        }

        public async Task<string> UserHasBankInfo(int moveId)
        {
            await Task.Delay(250);
            // The answer is the same for every moveId.
            return _hasBankInfo;
        }
    }
}
