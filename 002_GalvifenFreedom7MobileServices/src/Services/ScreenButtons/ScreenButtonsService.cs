/*
 * Fetches the screen buttons for one move and claim: the URL is built from both ids, and the
 * server's list is read through the inherited HttpService.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Constants;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO;
using Galvifen.Freedom7.Mobile.Services.Services.BaseHttp;

namespace Galvifen.Freedom7.Mobile.Services.Services.ScreenButtons
{
	public class ScreenButtonsService : BaseHttpService, IScreenButtonsService
	{
		public async Task<List<ScreenButton>> GetSessionsAsync(int moveId, int claimId)
		{
			var endpoint = UrlConstants.ButtonsScreenUrl(moveId, claimId);
			return await HttpService.Get<List<ScreenButton>>(endpoint);
		}
	}
}
