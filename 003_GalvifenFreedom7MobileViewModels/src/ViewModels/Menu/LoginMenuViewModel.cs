/*
 * Builds the menu shown from the login screen and routes a chosen entry to its page. Prepare
 * stores the login-page flag from the navigation parameter and signals that Items should be
 * re-read, while Initialize starts the settings monitoring in the base class. Each read of Items
 * builds a fresh list whose texts come from TextSource. A selection goes through SelectCommand,
 * which closes this menu before navigating. Language changes reported by the base class are passed
 * on through the LanguageChanged event.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.LanguagePreferences;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Options;

using System;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Menu
{
    public class LoginMenuViewModel : BaseViewModel<LoginMenuParameter>
    {
        /// <summary>
        /// Raised from OnCurrentLanguageChanged so a subscribed view can redraw its localized
        /// texts.
        /// </summary>
        public event Action LanguageChanged;

        #region Commands
        /// <summary>
        /// Created on first access of SelectCommand and reused after that.
        /// </summary>
        private IMvxCommand<LoginMenuViewModel.Item> _selectCommand;
        private IMvxCommand _dismissCommand;

        private readonly IMvxCommand _showPrivacyPolicyCommand =
        new MvxAsyncCommand(() => Navigator.Navigate<PrivacyPolicyLoginMenuViewModel>());

        private readonly IMvxCommand _showNeedHelpCommand =
        new MvvmCross.Commands.MvxAsyncCommand(() => Navigator.Navigate<NeedHelpViewModel>());


        private readonly IMvxCommand _showLanguagePreferencesCommand =
                                                new MvvmCross.Commands.MvxAsyncCommand(() => Navigator.Navigate<LoginMenuLanguageViewModel>());


        private bool _isLoginPage;

        public IMvxCommand ShowPrivacyPolicyCommand => _showPrivacyPolicyCommand;

        public IMvxCommand ShowNeedHelpCommand => _showNeedHelpCommand;

        #endregion

        #region Public Properties    

        //These are the items on the Menu
        public List<Item> Items => CreateItems();

        /// <summary>
        /// Builds only the privacy policy and need help entries, so the LanguagePreference case in
        /// SelectCommand is reached only by an item built elsewhere. Capacity 3 leaves one slot
        /// unused here.
        /// </summary>
        private List<Item> CreateItems()
        {
            var result = new List<Item>(3);


            result.AddRange(new[]{
                                                    new Item
                                                    {
                                                        // Texts are looked up on every build, so a read of
                                                        // Items after a language change returns the new
                                                        // wording.
                                                        Text = TextSource.GetText("MENUFOOTER_PRIVACY"),
                                                        Image = "privacy",
                                                        Type = TypeOfItem.PrivacyPolicy
                                                    },
                                                    new Item
                                                    {
                                                        Text = TextSource.GetText("_MOBILE_NEEDHELP"),
                                                        Image = "need_help",
                                                        Type = TypeOfItem.NeedHelp
                                                    }
            });

            return result;
        }

        public IMvxCommand ShowLanguagePreferencesCommand => _showLanguagePreferencesCommand;


        public enum TypeOfItem
        {
            PrivacyPolicy,
            NeedHelp,
            LanguagePreference
        }


        #endregion

        #region Constructors
        public LoginMenuViewModel() : base()
        {
        }
        #endregion

        #region Methods
        public async override Task Initialize()
        {
            // Awaited, so initialization finishes only after the base class has set up monitoring.
            await MonitorAppSettings(false);
        }

        /// <summary>
        /// Only forwards the notification. Listeners are invoked synchronously and the returned
        /// task is already complete.
        /// </summary>
        protected override Task OnCurrentLanguageChanged()
        {
            LanguageChanged?.Invoke();
            return CompletedTask;
        }

        public override void Prepare(LoginMenuParameter parameter)
        {
            // Items is raised after the flag is set, so a bound list re-reads the entries once the
            // parameter is applied.
            _isLoginPage = parameter.IsLoginPage;
            RaisePropertyChanged(() => Items);
        }
        #endregion

        #region Public commands
        public IMvxCommand<LoginMenuViewModel.Item> SelectCommand =>
            _selectCommand ?? (_selectCommand = new MvxAsyncCommand<LoginMenuViewModel.Item>(item =>
             {
                 // The menu is closed before the target page is opened. The close task is not
                 // awaited, so closing and navigation may overlap.
                 Navigator.Close(this);

                 // The privacy entry opens PrivacyPolicyViewModel here, while
                 // ShowPrivacyPolicyCommand opens PrivacyPolicyLoginMenuViewModel. The language
                 // page receives true as its parameter.
                 switch (item.Type)
                 {
                     case (LoginMenuViewModel.TypeOfItem.LanguagePreference):
                         return Navigator.Navigate<LanguagePreferencesViewModel, bool>(true);
                     case (LoginMenuViewModel.TypeOfItem.NeedHelp):
                         return Navigator.Navigate<NeedHelpViewModel>();
                     case (LoginMenuViewModel.TypeOfItem.PrivacyPolicy):
                         return Navigator.Navigate<PrivacyPolicyViewModel>();
                 }
                 // Reached for a type not listed above; the command returns no task in that case.
                 return null;

             }));

        public class Item
        {
            public string Text { get; set; }

            public string Image { get; set; }

            public TypeOfItem Type { get; set; }
        }

        /// <summary>
        /// Lazily created like SelectCommand; it only closes this menu.
        /// </summary>
        public IMvxCommand DismissCommand => _dismissCommand ?? (_dismissCommand = new MvvmCross.Commands.MvxAsyncCommand(() => Navigator.Close(this)));
        #endregion

    }
}
