/*
 * Language picker: lists English and French, preselects the language stored in app settings, and
 * closes with the chosen language as its result. Selecting a row publishes a LanguageMessage,
 * marks the row selected and closes. The list's registered action applies the language immediately
 * only when ApplyOnSelection is set, either through Prepare(bool) or by the subclasses that force
 * it. Cancel closes with whatever is selected at that moment.
 */
using Galvifen.Freedom7.Mobile.Services.Constants;
using Galvifen.Freedom7.Mobile.Services.DTO.Language;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.Messages;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using System.Linq;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.LanguagePreferences
{
    public class LanguagePreferencesViewModel : BaseViewModel<bool, Language?>
    {
        public class LanguageItem : SelectableItemModel
        {
            public Language Id { get; }
            public override string Title { get; }

            public LanguageItem(Language id, string title)
            {
                Id = id;
                Title = title;
            }
        }

        #region Variables

        private IMvxCommand<LanguageItem> _itemClickCommand;
        private IMvxCommand _cancelBtnClickCommand;

        /// <summary>
        /// Set in Prepare; when true, OnLanguageSelected applies the language as soon as it is
        /// chosen.
        /// </summary>
        protected bool ApplyOnSelection;

        #endregion Variables

        #region Properties

        public string Title
        {
            get { return TextSource.GetText("MOBILE_PREFERRED_LANGUAGE"); }
        }

        public string Cancel
        {
            get { return TextSource.GetText("_MOBILE_CANCEL"); }
        }

        public SelectableListModel<LanguageItem> LanguageTableItems { get; }

        #endregion Properties

        public LanguagePreferencesViewModel()
        {
            LanguageTableItems = new SelectableListModel<LanguageItem>(new[]
            {
                new LanguageItem(Language.EN, "English"),
                new LanguageItem(Language.FR, "Français")
            });

            var settingsLang = AppSettings.CurrentLanguage;
            // Yields null if the stored language matches neither item.
            var prefferedLanguageItem = LanguageTableItems.FirstOrDefault(i => i.Id == settingsLang);

            LanguageTableItems.Select(prefferedLanguageItem);
            // Attached after the initial Select, so the preselection happens before any callback
            // is registered.
            LanguageTableItems.SetAction(OnLanguageSelected);
        }

        public override void Prepare(bool applyOnSelection)
        {
            this.ApplyOnSelection = applyOnSelection;
        }

        #region Commands

        /// <summary>
        /// Selects item and applies to apps localization
        /// </summary>
        public IMvxCommand<LanguageItem> ItemClickCommand => _itemClickCommand ?? (_itemClickCommand = new MvxAsyncCommand<LanguageItem>((item) =>
        {
            // The message is published before the selection changes and the page closes.
            Messenger.Publish(new LanguageMessage(this) { SelectedLanguage = item.Id });
            LanguageTableItems.Select(item);

            return Close();
        }));

        public IMvxCommand CancelBtnClickCommand => _cancelBtnClickCommand ?? (_cancelBtnClickCommand = new MvxAsyncCommand(() =>
        {
            return Close();
        }));

        private Task Close()
        {
            // Returns the selected item's Id, or null when nothing is selected; Cancel therefore
            // returns the preselected language when one matched, not null.
            return Navigator.Close(this, LanguageTableItems.Selected?.Id);
        }

        private void OnLanguageSelected(LanguageItem item)
        {
            if (ApplyOnSelection)
            {
                // The service is resolved from the IoC container on each call instead of being
                // held in a field.
                Mvx.IoCProvider.Resolve<ILanguageService>().SetUpLanguage(item.Id);
            }
        }

        #endregion Commands
    }
}
