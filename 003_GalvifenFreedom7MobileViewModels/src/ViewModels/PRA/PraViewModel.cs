/*
 * Drives a multi-page questionnaire for the current move. On initialization it applies the user's
 * language preference and loads the questionnaire and its pages through IPraService. It wraps each
 * page in a PraPageViewModel and appends a generated preview page that repeats every question
 * under page title headers and ends with a confirmation item. The CurrentPage setter is the hub:
 * leaving a page validates it and records its state, and entering a page marks it current and sets
 * its questions' preview mode. Drafts and submissions both first give hidden non-checkbox
 * questions a null answer and then send the shared _pra and _praPages DTOs. Submission also
 * requires every page to be valid, a passing service data check and a confirmation dialog, after
 * which a second dialog leads to the submit video screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Localization;
using MvvmCross.ViewModels;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.UserProfile;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.Services.DTO.PRA;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Language;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.UserProfile;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Authentication;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.PraSubmitVideo;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Ios;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.PRA
{
    public class PraViewModel : BaseViewModel
    {
        #region ServiceVariables
        /// <summary>
        /// Injected through the constructor; _service loads, checks, drafts and submits the
        /// questionnaire.
        /// </summary>
        readonly IPraService _service;
        readonly IUserProfileService _userProfileService;
        readonly ILanguageService _languageService;
        #endregion
        #region ViewModelsAndDTOFields

        /// <summary>
        /// Holds the page view models built from _praPages, with the preview page last. It is null
        /// until DoOnCurrentMoveSettingInit has run, and Pages, GoBack and ValidateAllPages read
        /// it.
        /// </summary>
        List<PraPageViewModel> _pages = null;
        PraPageViewModel _currentPage = null;

        /// <summary>
        /// Both are filled by GetPages and passed as they are to SendDraft and Submit, so neither
        /// call can run before the pages are loaded.
        /// </summary>
        Pra _pra = null;
        PraPages _praPages = null;
        #endregion

        /// <summary>
        /// These interactions carry one-off requests to the view: hiding the keyboard after a page
        /// switch and applying the chosen language.
        /// </summary>
        private MvxInteraction<bool> _hideKeyboardInteraction = new MvxInteraction<bool>();
        private MvxInteraction<Language> _setUpLanguageInteraction = new MvxInteraction<Language>();

        public string SaveDraftLabel => TextSource.GetText("MOBILE_PRA_SAVEDRAFT");

        bool _showSavedDraftMessage = false;
        public bool ShowSavedDraftMessage
        {
            get { return _showSavedDraftMessage; }
            set { SetProperty(ref _showSavedDraftMessage, value); }
        }

        bool _showSubmitButton = false;
        public bool ShowSubmitButton
        {
            get { return _showSubmitButton; }
            set
            {
                _showSubmitButton = value;
                RaisePropertyChanged(() => ShowSubmitButton);
            }
        }

        bool _shouldScrollTop = false;
        public bool ShouldScrollTop
        {
            get { return _shouldScrollTop; }
            set
            {
                _shouldScrollTop = value;
                RaisePropertyChanged(() => ShouldScrollTop);
            }
        }

        bool _shouldScrollBottom = false;
        public bool ShouldScrollBottom
        {
            get { return _shouldScrollBottom; }
            set
            {
                _shouldScrollBottom = value;
                RaisePropertyChanged(() => ShouldScrollBottom);
            }
        }

        /// <summary>
        /// The outgoing page is validated and given its final state before the incoming page is
        /// marked Current. On the first assignment _currentPage is null, so
        /// ValidateAndMarkAsChecked returns early. Assigning the page already shown does nothing.
        /// Setting ShouldScrollTop asks the view to return to the top of the new page.
        /// </summary>
        public PraPageViewModel CurrentPage
        {
            get { return _currentPage; }
            set
            {
                if (_currentPage != value)
                {
                    ValidateAndMarkAsChecked(_currentPage);
                    value.State = PraPageState.Current;
                    SetPreviewMode(value);
                    _currentPage = value;
                    RaisePropertyChanged(() => CurrentPage);
                    ShouldScrollTop = true;
                }
            }
        }

        public List<PraPageViewModel> Pages => _pages;    
        
        public string SubmitButtonTitle => TextSource.GetText("PRA_SUBMITBTN");

        #region InteractionProperties
        public IMvxInteraction<bool> HideKeyboardInteraction => _hideKeyboardInteraction;

        public IMvxInteraction<Language> SetUpLanguageInteraction => _setUpLanguageInteraction;
        #endregion
        public PraViewModel(IPraService service, IUserProfileService userProfileService, ILanguageService languageService)
        {
            _userProfileService = userProfileService;
            _service = service;
            _languageService = languageService;
        }

        public override async Task Initialize()
        {
            await MonitorAppSettings(true);
            await LaunchServAction(DoOnCurrentMoveSettingInit);
        }

        private async Task DoOnCurrentMoveSettingInit()
        {
            var userProfile = await _userProfileService.GetUserProfile();
            // When there is no profile, the Language value 0 is used.
            Language? language = userProfile != null ? userProfile.LanguagePreference : 0;
            _languageService.SetUpLanguage(language);
            _setUpLanguageInteraction.Raise(language.Value);
            // The preview page is appended after the questionnaire pages, so it is always last.
            // The first element then becomes current: a questionnaire page when any exist,
            // otherwise the preview page.
            _pages = await GetPages(AppSettings.CurrentMove.MoveId);
            var previewPage = CreatePreviewPageModel(_pages);
            _pages.Add(previewPage);
            RaisePropertyChanged(() => Pages);
            CurrentPage = _pages.FirstOrDefault();
        }

        public void AnswerChanged(PraQuestionViewModel question)
        {
        }

        public void GoBack()
        {
            // On the first page nothing happens. Otherwise it moves one step back through the
            // CurrentPage setter, so the page being left is validated and marked.
            var currentPageIndex = Pages.IndexOf(CurrentPage);
            if (currentPageIndex == 0)
            {
                return;
            }
            CurrentPage = Pages[currentPageIndex - 1];
        }

        private async Task Submit()
        {
            // Every page, including the preview, must pass validation, and CheckSPdata must return
            // true. If either fails, this returns before any dialog appears.
            if (!ValidateAllPages()) { return; }

            if (!await _service.CheckSPdata(_praPages)) { return; }

            await LaunchDialogServAction(TextSource.GetText("PRA_ARESUREWANTTOSUBMIT"), async () =>
            {
                // Inside the confirmed action, hidden questions get their null answers before the
                // DTOs are sent. The second dialog navigates to the video screen only if its
                // confirmation is accepted.
                SetValuesForHidddenQuestions();
                await _service.Submit(_pra, _praPages);
                await LaunchDialogServAction(
                    TextSource.GetText("PRA_PRAISSUBMITTED"),
                    async () => { await Navigator.Navigate<PraSubmitVideoViewModel>(); });
            });
        }


        public IMvxCommand SelectPageCommand
        {
            get
            {
                return _selectPageCommand = _selectPageCommand ?? new MvxCommand<PraPageViewModel>(
                    p0 => LaunchAction(
                        p =>
                        {
                            // Choosing the page already shown does nothing. Before the preview
                            // page is entered, its confirmation item is reset to unconfirmed and
                            // every page must validate, otherwise the selection is dropped. The
                            // current page is validated here before the setter validates and marks
                            // it again. Then the submit button is hidden and the keyboard
                            // dismissed.
                            if (CurrentPage == p) { return; }
                            if (p.IsPreviewPage)
                            {
                                var previewPage = p.Questions.FirstOrDefault(q => q.Type == QuestionType.PraConfirmationText);
                                previewPage.IsConfirmedPreview = false;
                                if (!ValidateAllPages()) { return; }
                            }

                            CurrentPage.Validate();
                            ShowSubmitButton = false;
                            CurrentPage = p;

                            _hideKeyboardInteraction.Raise(true);
                        }, p0));
            }
        }

        private IMvxCommand _switchToPreviousPageCommand;
        public IMvxCommand SwitchToPreviousPageCommand
        {
            get
            {
                return _switchToPreviousPageCommand = _switchToPreviousPageCommand ?? new MvxCommand(() => { GoBack(); });
            }
        }

        private IMvxCommand _selectPageCommand;

        private IMvxCommand _sendDraftCommand;
        public IMvxCommand SendDraftCommand
        {
            get
            {
                return _sendDraftCommand = _sendDraftCommand ?? new MvxAsyncCommand(async () =>
                {
                    await SendDraft();

                    // Setting the flag to true and then back to false raises two change
                    // notifications for the bound view.
                    ShowSavedDraftMessage = true;
                    ShowSavedDraftMessage = false;
                });
            }
        }

        public async Task SendDraft()
        {
            SetValuesForHidddenQuestions();
            await _service.SendDraft(_pra, _praPages);
        }

        private void SetValuesForHidddenQuestions()
        {
            // Works directly on the _praPages DTOs that SendDraft and Submit send, so it needs
            // GetPages to have run. Hidden checkbox questions keep whatever answers they hold.
            foreach (var page in _praPages.Pages)
            {
                foreach (var question in page.Questions)
                {
                    //NA question is not answered
                    if (question.Hide && question.Type != QuestionType.CheckBox)
                    {
                        // Any earlier answers are discarded. The new list is a List<object>, so
                        // the cast on the next line succeeds.
                        question.Answers = new List<object>();
                        ((List<object>)question.Answers).Add(new AnswerItem { Answer = null });
                    }
                }
            }
        }

        private IMvxCommand _submitCommand;
        public IMvxCommand SubmitCommand
        {
            get
            {
                return _submitCommand = _submitCommand ?? new MvxAsyncCommand(() => { return Submit(); });
            }
        }
        private IMvxCommand _navigateToUserProfileCommand;

        public IMvxCommand NavigateToUserProfileCommand
        {
            get
            {
                return _navigateToUserProfileCommand = _navigateToUserProfileCommand ?? (_navigateToUserProfileCommand = new MvxAsyncCommand(() =>
                {
                    AppSettings.IsPRAFlow = true;
                    return Navigator.Navigate<UserProfileViewModel>();
                }));
            }
        }

        public IMvxCommand SignOutCommand
        {
            get
            {
                // Only after the user confirms are the stored PIN, password, user and move cleared
                // and the language reset to English before returning to login. Unlike the cached
                // commands, a new command object is returned on every read.
                return new MvxAsyncCommand(async () =>
                {
                    if (await ConfirmActionMessage(TextSource.GetText("USERPROFILE_CONFIRM_LOGOUT")))
                    {
                        AppSettings.PinCode = String.Empty;
                        AppSettings.Password = String.Empty;
                        AppSettings.CurrentUser = null;
                        AppSettings.CurrentMove = null;
                        _languageService.SetUpLanguage(Language.EN);
                        await Navigator.Navigate<LoginViewModel>();
                    }
                });
            }
        }

        public IMvxCommand MainIosCommand
        {
            get
            {
                return new MvxAsyncCommand(async () =>
                {
                    await Navigator.Navigate<MainIosViewModel>();
                });
            }
        }

        /// <summary>
        /// Asks for confirmation; the action runs as a service call only when it is given.
        /// </summary>
        private async Task LaunchDialogServAction(string message, Func<Task> action)
        {
            if (await ConfirmActionMessage(message))
            {
                await LaunchServAction(action);
            }
        }

        private Task<bool> ConfirmActionMessage(string message)
        {
            // Resolves the dialog service from the IoC container at call time and uses localized
            // title, Yes and Cancel texts; the result is the user's choice as reported by the
            // dialog.
            return Mvx.IoCProvider.Resolve<IDialogService>().ShowConfirmationDialogAsync(
                TextSource.GetText("SHORTDIALOG_TITLECONFIRM"), message,
                TextSource.GetText("SHORTDIALOG_YESBTN"), TextSource.GetText("SHORTDIALOG_CANCELBTN"));
        }

        private async Task<List<PraPageViewModel>> GetPages(int moveId)
        {
            // Stores both DTOs in fields for later draft and submit calls. A null page list is
            // replaced by an empty one, so the Select below yields no page models instead of
            // throwing. Page numbers start at 1, and only the first page gets true as the fourth
            // argument; for example, three pages are numbered 1, 2 and 3.
            _pra = await _service.GetPra(moveId);
            _praPages = await _service.ExtractPages(_pra);
            if (_praPages.Pages == null) _praPages.Pages = new List<PraPage>();
            var pageModels =
                _praPages
                .Pages
                .Select((p, i) => new PraPageViewModel(p, i + 1, i == 0, false, this))
                .ToList();

            // allQuestions is a deferred query that each loop re-evaluates over the same page
            // models. Default answers are awaited one question at a time, and SetUp runs on any
            // question only after every question has its defaults.
            var allQuestions = pageModels.SelectMany(pm => pm.Questions);
            foreach (var q in allQuestions)
            {
                await q.SetDefaultAnswers();
            }

            foreach (var q in allQuestions)
                q.SetUp();

            return pageModels;
        }
        /// <summary>
        /// Sets Preview Mode of the page's questions to whether the page is the preview page
        /// </summary>
        /// <param name="page"></param>
        void SetPreviewMode(PraPageViewModel page)
        {
            foreach (var question in page.Questions)
            {
                question.IsPreview = page.IsPreviewPage;
            }
        }

        /// <summary>
        /// Validates Page and set state to the PraPageViewModel
        /// </summary>
        /// <param name="page"></param>
        void ValidateAndMarkAsChecked(PraPageViewModel page)
        {
            // A null page occurs on the first CurrentPage assignment. The preview page is marked
            // Unchecked whatever its validation result; other pages become Valid or Invalid
            // according to IsValid after Validate.
            if (page == null) { return; }
            page.Validate();
            page.State = page.IsPreviewPage
                ? PraPageState.Unchecked
                : (page.IsValid
                    ? PraPageState.Valid
                    : PraPageState.Invalid);
        }

        bool ValidateAllPages()
        {
            // Stops at the first page whose Validate returns false, so later pages are not
            // validated. Pages includes the preview page, which is validated last.
            foreach (var page in Pages)
            {
                if (!page.Validate())
                    return false;
            }
            return true;
        }

        PraPageViewModel CreatePreviewPageModel(List<PraPageViewModel> pages)
        {
            // Capacity covers one title header per page plus every question. For example, two
            // pages with 3 and 4 questions give 2 + 7 = 9, and the confirmation item added later
            // goes one past that. The original question view models are added to this list
            // themselves, not copied.
            var questionCount = pages.Select(p => p.Questions.Count).Sum();
            var questions = new List<PraQuestionViewModel>(pages.Count + questionCount);
            foreach (var p in pages)
            {
                var headerQuestion = new PraQuestion
                {
                    Text = p.PraPageDto.Title,
                    Type = QuestionType.Title,
                    IsReadOnly = true,
                    Hide = false,
                };

                // Each header is a read-only Title question made from that page's title and tied
                // to that page.
                var headerQuestionModel = new PraQuestionViewModel(p, headerQuestion);
                questions.Add(headerQuestionModel);

                foreach (var q in p.Questions)
                {
                    questions.Add(q);
                }
            }
            var confirmationQuestion = new PraQuestion
            {
                Type = QuestionType.PraConfirmationText,
                Text = "PRA.CONFIRMATIONTEXT",
                Hide = false,
            };
            // pages.LastOrDefault() gives null on an empty list, so the preview page can still be
            // built with no questionnaire pages.
            var lastPage = pages.LastOrDefault();
            var confirmationModel = new PraQuestionViewModel(lastPage, confirmationQuestion);
            questions.Add(confirmationModel);
            // The preview page uses int.MaxValue as PageId and takes the number after the last
            // page. It gets true as the fourth argument only when there are no questionnaire
            // pages, matching i == 0 in GetPages. Its fifth argument is true, where GetPages
            // passes false.
            var previewPage =
               new PraPageViewModel(new PraPage()
               {
                   PageId = int.MaxValue,
                   Title = "PRA_PREVIEWPAGE"
               },
               questions,
               pages.Count() + 1,
               pages.Count() == 0,
               true,
               this)
                ;
            // Starts Unchecked, the same state ValidateAndMarkAsChecked gives the preview page
            // when it is left.
            previewPage.State = PraPageState.Unchecked;
            return previewPage;
        }
    }
}
