using System.Collections.Generic;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveChooser;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Authentication;
using MvvmCross.Commands;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels
{
    /// <summary>
    /// Lists the user's moves; choosing one makes it the current move and closes the list. The
    /// screens that follow the current move setting reload for it.
    /// </summary>
    public class MoveChooserViewModel : BaseViewModel
    {
        private readonly IMoveChooserService _moveChooserService;
        private List<MoveChooserItem> _moves;
        private IMvxCommand<MoveChooserItem> _selectMoveCommand;
        private IMvxCommand _addBtnClickCommand;

        public MoveChooserViewModel(IMoveChooserService moveChooserService)
        {
            _moveChooserService = moveChooserService;
        }

        public List<MoveChooserItem> Moves
        {
            get => _moves;
            set => SetProperty(ref _moves, value);
        }

        public IMvxCommand<MoveChooserItem> SelectMoveCommand => _selectMoveCommand ?? (_selectMoveCommand = new MvxAsyncCommand<MoveChooserItem>(async item =>
        {
            await _moveChooserService.SetCurrentMove(item);
            await Navigator.Close(this);
        }));

        public IMvxCommand AddBtnClickCommand => _addBtnClickCommand ?? (_addBtnClickCommand = new MvxAsyncCommand(() => Navigator.Navigate<AddMoveViewModel>()));

        public override async Task Initialize()
        {
            var moves = await LaunchServAction(() => _moveChooserService.GetAllMoves());
            // The tick shows the move that the app holds current (SetCurrentMove keeps it in the
            // settings), not the one the server flags.
            moves?.ForEach(m => m.IsCurrent = m.MoveId == AppSettings.CurrentMove?.MoveId);
            Moves = moves;
        }
    }
}
