/*
 * Knowledge-center menu: the constructor fills Items with four localized entries, each tagged with
 * a PropertyType, and SelectCommandItem switches on that tag to open the fact-sheet, quick-tip,
 * VIP or FAQ page. Those pages are navigated to without passing a parameter. The other commands
 * close the menu or open move info.
 */
using Galvifen.Freedom7.Mobile.Services.Constants;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.MoveInfo;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using System.Collections.Generic;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.KnowlegeCenter
{
    public class KnowledgeCenterViewModel : BaseViewModel
    {
        #region Constructor
        public KnowledgeCenterViewModel()
        {
            // Titles are read from the text source once, at construction, so they keep the
            // language that was active when the menu was built.
            Items = new List<Item> {
                new Item{Title=TextSource.GetText("MENU_FACTSHEETS"),PType = PropertyType.FactSheet },
                new Item{Title=TextSource.GetText("MENU_QUICKTIPS"),PType = PropertyType.QuickTip},
                new Item{Title=TextSource.GetText("MENU_VIP"),PType = PropertyType.VIP},
                new Item{Title=TextSource.GetText("MENU_FAQ"),PType = PropertyType.FAQ}
            };
        }
        #endregion
        #region Variables

        private List<Item> _items;

        #endregion Variables
        public string Title
        {
            get
            {
                return TextSource.GetText("_MOBILE_KNOWLEDGECENTER");
            }
        }
        public List<Item> Items
        {
            get { return _items; }
            set
            {
                // SetProperty raises change notification only when a different list is assigned;
                // editing the existing list's contents does not notify.
                SetProperty(ref _items, value);
            }
        }
        #region Commands   
        public IMvxCommand BackBtnClickCommand => new MvxAsyncCommand(() => Navigator.Close(this));

        public IMvxCommand MoveProfileCommand => new MvxAsyncCommand(() => Navigator.Navigate<MoveInfoViewModel>());

        #region Define Models

        /// <summary>
        /// Plain row model without change notification, so changing Title after binding is not
        /// pushed to the view.
        /// </summary>
        public class Item
        {
            public string Title { get; set; }
            public PropertyType PType { get; set; }
        }

        /// <summary>
        /// Explicit values fix each tag's number; the constructor lists the rows in the same order:
        /// fact sheet, quick tip, VIP, FAQ.
        /// </summary>
        public enum PropertyType
        {
            FactSheet = 0,
            QuickTip = 1,
            VIP = 2,
            FAQ = 3
        }
        #endregion
        /// <summary>
        /// A new command is built on every read; a tag outside the four cases falls to default and
        /// does nothing.
        /// </summary>
        public IMvxCommand<Item> SelectCommandItem => new MvxCommand<Item>((item) =>
         {
             switch (item.PType)
             {
                 case PropertyType.FactSheet:
                     Navigator.Navigate<FactSheetViewModel>();
                     break;
                 case PropertyType.FAQ:
                     Navigator.Navigate<FAQViewModel>();
                     break;
                 case PropertyType.QuickTip:
                     Navigator.Navigate<QuickTipViewModel>();
                     break;
                 case PropertyType.VIP:
                     Navigator.Navigate<VIPViewModel>();
                     break;
                 default:
                     break;
             }

         });
        #endregion
    }
}
