/*
 * Reuses the move confirmation screen with a different submit step. Initialize reloads the stored
 * move info, and the submit command looks up the current move and opens the main Android screen
 * with it. Errors are logged and sent to OnError, and loading is cleared afterwards.
 */
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Account;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveChooser;
using Galvifen.Freedom7.Mobile.Services.Exceptions;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using MvvmCross.Commands;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Authentication
{
    public class ConfirmViewModel : ConfirmMoveViewModel
    {
        /// <summary>
        /// This class keeps its own copy because the base class's field of the same name is
        /// private.
        /// </summary>
        private readonly IAccountService _accountService;
        private readonly IMoveChooserService _moveChooserService;

        public ConfirmViewModel(IAccountService accountService, IAuthTokenRequestService requestTokenService,
            IDialogService dialogService, IMoveChooserService moveChooserService) : base(accountService,
            requestTokenService, dialogService)
        {
            _accountService = accountService;
            _moveChooserService = moveChooserService;
        }
        
        public string SubmitTitle => TextSource.GetText("TRIP_SUBMITBTN");

        public override async Task Initialize()
        {
            await RefreshData();
        }

        /// <summary>
        /// Uses the same fallback as the base class: an empty MoveInfoModel when
        /// AppSettings.MoveInfo is null.
        /// </summary>
        private async Task RefreshData()
        {
            ConfirmMoveDto = AppSettings.MoveInfo ?? new MoveInfoModel();
            await CompletedTask;
        }
        
        /// <summary>
        /// A new command is created on every read, unlike the cached base commands. FirstOrDefault
        /// picks the first move flagged IsCurrent and passes null as the navigation parameter when
        /// no move is flagged.
        /// </summary>
        public IMvxCommand ConfirmMoveCommand => new MvxAsyncCommand(async () =>
        {
                try
                {
                   var result = await _moveChooserService.GetAllMoves();
                   var item = result.FirstOrDefault(m => m.IsCurrent);
                    
                    await Navigator.Navigate<MainDroidViewModel, MoveChooserItem>(item);
                }
                catch (System.Exception ex)
                {
                    Services.Logger.Instance.Error(ex);
                    OnError(this, new ErrorEventArgs { Exception = ex });
                }
                finally
                {
                    SetLoading(false);
                }
            
        });

    }
}
