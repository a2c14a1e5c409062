/*
 * Reads and changes the user profile, password, e-mail and bank data over fixed UrlConstants
 * endpoints; only UserHasBankInfo takes a move id.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Constants;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.UserProfile;
using Galvifen.Freedom7.Mobile.Services.Services.BaseHttp;

namespace Galvifen.Freedom7.Mobile.Services.Services.UserProfileService
{
	public class UserProfileService : BaseHttpService, IUserProfileService
	{
		public async Task<UserProfileInfo> GetUserProfile()
		{
			// string.Format with no arguments returns the text unchanged, except that doubled
			// braces become single ones. A placeholder such as {0} in the text would throw
			// FormatException.
			string endpoint = string.Format(UrlConstants.UserProfile);

			return await HttpService.Get<UserProfileInfo>(endpoint);
		}

		public async Task<bool> UpdatePassword(ChangePasswordModel password)
		{
			string endpoint = string.Format(UrlConstants.UserProfilePassword);
			return await HttpService.Post<bool>(endpoint, password);
		}

		public async Task UpdateUserProfile(UserProfileInfo userProfile)
		{
			string endpoint = string.Format(UrlConstants.UserProfile);
			// The profile the server returns is discarded, so callers learn only that the PUT
			// finished.
			var response = await HttpService.Put<UserProfileInfo>(endpoint, userProfile);
		}

		public async Task<string> ChangeEmail(ChangeEmailModel email)
		{
			string endpoint = UrlConstants.UserProfileEmail;
			return await HttpService.Post<string>(endpoint, email);
		}

		public async Task<bool> ConfirmEmail(ChangeEmailConfirmationModel email)
		{
			string endpoint = UrlConstants.UserProfileEmailConfirm;
			return await HttpService.Post<bool>(endpoint, email);
		}

		public async Task<List<BankInfo>> GetAllBanks()
		{
			string endpoint = UrlConstants.UserProfileGetAllBanks;
			return await HttpService.Get<List<BankInfo>>(endpoint);
		}

		public async Task<string> UserHasBankInfo(int moveId)
		{
			string endpoint = UrlConstants.HasBankInfo(moveId);
			// Returns the raw response text rather than a parsed bool, so callers must interpret
			// it themselves.
			return await HttpService.GetString(endpoint);
		}
	}
}
