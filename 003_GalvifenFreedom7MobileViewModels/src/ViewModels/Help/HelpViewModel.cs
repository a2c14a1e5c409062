/*
 * Help menu with two rows, search and agreements, each tagged with a cell type; selecting a row
 * switches on that type to open the matching page. Titles come from the localized text source. A
 * separate command opens the move-info page.
 */
using Galvifen.Freedom7.Mobile.Services.Constants;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.MoveInfo;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Search;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using System;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Help
{
    public class HelpViewModel : BaseViewModel
    {

        public IMvxCommand ShowMoveInfoMenu => _showMoveInfoMenu;
        #region Commands      
        public IMvxCommand BackBtnClickCommand => new MvxAsyncCommand(() => Navigator.Close(this));

        public string Title
        {
            get
            {
                return TextSource.GetText("CLIENTMENU_HELP");
            }
        }
        public class Item : MvxNotifyPropertyChanged
        {
            public string Title { get; set; }
            public TypeOfCell Type { get; set; }
        }
        #region More
        /// <summary>
        /// Builds a fresh array on every read, so titles reflect the text source at that moment and
        /// no instances are shared between reads.
        /// </summary>
        public Item[] Items
        {
            get
            {
                return new Item[] {
                       new Item{Title=TextSource.GetText("SEARCH_SEARCHBTN"), Type=TypeOfCell.Search},
                       new Item{Title=TextSource.GetText("KC_AGREEMENTS"), Type=TypeOfCell.Agreements},
                };
            }
        }
        private IMvxCommand<Item> _selectCommand;
        private MvxAsyncCommand _showMoveInfoMenu = new MvxAsyncCommand(() => Navigator.Navigate<MoveInfoViewModel>());

        /// <summary>
        /// Created on first read and cached in _selectCommand, so bindings get the same instance.
        /// </summary>
        public IMvxCommand<Item> ItemClickCommand => _selectCommand ?? (_selectCommand = new MvxCommand<Item>((item) =>
        {
            // Cell types other than Search and Agreements fall through without navigating.
            switch (item.Type)
            {
                case TypeOfCell.Search:
                    Navigator.Navigate<SearchViewModel>();
                    break;
                case TypeOfCell.Agreements:
                    Navigator.Navigate<AgreementViewModel>();
                    break;
            }
        }));
        #endregion

        #endregion       

    }
}
