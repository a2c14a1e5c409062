/*
 * Shows the move currently stored in app settings and offers two actions: dismiss the screen, or
 * close it and open the move chooser. Initialize starts settings monitoring. The
 * OnCurrentMoveSettingInit override copies AppSettings.CurrentMove into CurrentMove, which raises
 * a change notification for bindings.
 */
using Galvifen.Freedom7.Mobile.Services.DTO.MoveChooser;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross.Commands;
using Newtonsoft.Json;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.MoveInfo
{
    public class MoveInfoViewModel : BaseViewModel
    {

        #region FIELDS

        private MoveChooserItem currentMove;

        #endregion

        #region COMMANDS

        /// <summary>
        /// Expression-bodied, so every read builds a new command instance.
        /// </summary>
        IMvxAsyncCommand _dissmissViewCommand => new MvxAsyncCommand(() => Navigator.Close(this));

        /// <summary>
        /// Close is called and its task is discarded. The command's task is the one returned by the
        /// navigation to MoveChooserViewModel.
        /// </summary>
        IMvxCommand _selectMoveCommand => new MvxAsyncCommand(() =>
        {
            Navigator.Close(this);
            return Navigator.Navigate<MoveChooserViewModel>();
        }
        );

        public IMvxAsyncCommand DissmissCommand => _dissmissViewCommand;

        public IMvxCommand SelectMoveCommand => _selectMoveCommand;

        #endregion

        #region PROPERTIES

        public MoveChooserItem CurrentMove
        {
            get => currentMove;
            set
            {
                // Assigns and raises the notification unconditionally, so setting the same move
                // again still notifies bindings.
                currentMove = value;
                RaisePropertyChanged(() => CurrentMove);
            }
        }

        public string SelectMove => TextSource.GetText("_MOBILE_SELECTMOVE");

        #endregion

        public MoveInfoViewModel()
        {
        }

        public override async Task Initialize()
        {
            await MonitorAppSettings(true);
        }

        protected override async Task OnCurrentMoveSettingInit()
        {
            CurrentMove = AppSettings.CurrentMove;
            await CompletedTask;
        }
    }
}
