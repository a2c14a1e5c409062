/*
 * Reuses the move-registration screen to add another move. It starts from an empty move model
 * instead of the one saved by an earlier registration. After the move is found, the user is sent
 * to the confirmation screen instead of password setup.
 */
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Account;
using MvvmCross.Commands;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Authentication
{
    public class AddMoveViewModel : RegisterMoveViewModel
    {
        private readonly IAccountService _accountService;
        private readonly IDialogService _dialogService;

        public AddMoveViewModel(IAccountService accountService, IDialogService dialogService) : base(accountService, dialogService)
        {
            _accountService = accountService;
            _dialogService = dialogService;

            // Replaces the model that the base constructor loaded from saved settings. The
            // inherited field properties then read and write a blank model.
            RegisterMoveDto = new MoveInfoSendModel();
        }

        /// <summary>
        /// The move found is shown for confirmation before it is added.
        /// </summary>
        protected override Task NavigateNext() => Navigator.Navigate<ConfirmViewModel>();
    }
}
