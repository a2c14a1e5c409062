/*
 * Wraps one PRA page DTO as a bindable page whose question view models are numbered into sections
 * once, when the page is built. Items2D is rebuilt from those questions on every read. It groups
 * visible questions by section and turns each group into row lists for the view, with extra
 * headers and add rows that depend on preview or edit mode. GetForcedQuestion changes which
 * questions are hidden after an answer, walking the chain of dependent questions, and then raises
 * Items2D once. Page selection, the current page and the submit button are handed to the parent
 * view model.
 */
using MvvmCross.Commands;
using MvvmCross.Localization;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.Services.DTO.PRA;
using Galvifen.Freedom7.Mobile.Services.DTO;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.PRA
{
    public class PraPageViewModel : MvxNotifyPropertyChanged
    {
        /// <summary>
        /// The parent view model passed in; SelectThisPageCommand, EditPage and
        /// IsPreviewConfirmedChanged all act through it.
        /// </summary>
        public readonly PraViewModel ViewModel;
        private readonly PraPage _praPage;
        /// <summary>
        /// Kept in DTO order; GroupQuestions writes their Section numbers once, and CreateItems2D
        /// groups by them.
        /// </summary>
        private readonly List<PraQuestionViewModel> _questions;

        private readonly int _number;

        private bool _isFirst;
        private bool _isLast;
        private PraPageState _state;
        private IMvxCommand<object> _selectQuestionCommand;
        private IMvxCommand _selectThisPageCommand;
        public bool IsPreviewPage { get; }
        public int PageId => _praPage.PageId;
        /// <summary>
        /// Every dot in the DTO title becomes an underscore to form the text key, so "Page.One"
        /// looks up "Page_One".
        /// </summary>
        public string Title => TextSource.GetText(_praPage.Title.Replace(".", "_"));
        public PraPage PraPageDto => _praPage;
        public List<PraQuestionViewModel> Questions => _questions;
        /// <summary>
        /// Not cached, so raising a change for Items2D is enough to make a bound list pick up new
        /// visibility or answers.
        /// </summary>
        public IList<IList<object>> Items2D => CreateItems2D(_questions);
        public int Number => _number;

        public bool IsFirst
        {
            get
            {
                return _isFirst;
            }
            set
            {
                _isFirst = value;
                RaisePropertyChanged(() => IsFirst);
            }
        }

        public bool IsNotLast => !IsLast;
        public bool IsLast => _isLast;
        /// <summary>
        /// True for every state other than Current and Unchecked; IsNumberVisible below is its
        /// exact negation.
        /// </summary>
        public bool NotCurrentOrUnpassed => _state != PraPageState.Current && _state != PraPageState.Unchecked;
        public bool IsNumberVisible => _state == PraPageState.Current || _state == PraPageState.Unchecked;
        /// <summary>
        /// Reads each question's current IsValid without running validation; Validate refreshes it.
        /// </summary>
        public bool IsValid => _questions.All(q => q.IsValid);
        public PraPageState State
        {
            get
            {
                return _state;
            }
            // NotCurrentOrUnpassed and IsNumberVisible depend only on _state and have no setters,
            // so their changes are raised here.
            set
            {
                _state = value;
                RaisePropertyChanged(() => State);
                RaisePropertyChanged(() => NotCurrentOrUnpassed);
                RaisePropertyChanged(() => IsNumberVisible);
            }
        }

        public IMvxLanguageBinder TextSource = new MvxLanguageBinder(null, null);

        /// <summary>
        /// The edit constructor builds a new question view model for each DTO question, each one
        /// holding this page.
        /// </summary>
        public PraPageViewModel(PraPage page, int number, bool isFirst, bool isLast, PraViewModel viewModel)
        {
            _praPage = page;
            _number = number;
            _isFirst = isFirst;
            _isLast = isLast;
            ViewModel = viewModel;
            IsPreviewPage = false;

            _questions = _praPage.Questions.Select(q => new PraQuestionViewModel(this, q)).ToList();

            GroupQuestions(_questions);
        }

        /// <summary>
        /// The preview constructor shares question view models made elsewhere, so GroupQuestions
        /// rewrites Section on those same objects.
        /// </summary>
        public PraPageViewModel(PraPage page, List<PraQuestionViewModel> questions, int number, bool isFirst, bool isLast, PraViewModel viewModel)
        {
            _praPage = page;
            _number = number;
            _isFirst = isFirst;
            _isLast = isLast;
            ViewModel = viewModel;
            IsPreviewPage = true;

            _questions = questions;

            GroupQuestions(_questions);
        }

        /// <summary>
        /// Every question is validated, with no stop at the first failure, so each one updates its
        /// own state; the result is false if any failed and true for a page with no questions.
        /// </summary>
        public bool Validate()
        {
            var isvalid = true;

            foreach (var q in _questions)
            {
                if (!q.Validate())
                {
                    isvalid = false;
                }
            }

            RaisePropertyChanged(() => IsValid);

            return isvalid;
        }

        /// <summary>
        /// The outer ToList runs every lazy branch, so all AttachedValidatedItems assignments
        /// happen during this call.
        /// </summary>
        private IList<IList<object>> CreateItems2D(IEnumerable<PraQuestionViewModel> questions)
        {
            return questions.Where(q => !q.IsHidden).
                GroupBy(q => q, (q) => q, new QuestionViewModelComparer()).
                SelectMany(group =>
                {

                    var list = group.ToList();

                    var q = list.First();

                    string previewPageTitle = null;
                    IMvxCommand editPageCommand = null;

                    // A Title question at the head of a group is a header, not a row. Its text
                    // becomes the preview title, and its page's select command becomes the edit
                    // action. It is then removed so the next question drives the rendering.
                    if (q.Type == QuestionType.Title)
                    {
                        previewPageTitle = q.Text ?? string.Empty;
                        editPageCommand = q.Page.SelectThisPageCommand;
                        list.RemoveAt(0);
                        if (list.Count == 0)
                            return new List<object>[0];
                        q = list.First();
                    }

                    // In edit mode a radio-button group becomes one list built from its predefined
                    // answers, with the question text passed along; in preview it falls through to
                    // the plain branch at the end.
                    if (q.Type == QuestionType.RadioButton && !IsPreviewPage)
                    {
                        return new List<object>[] { q.PredefinedAnswers.ToList<object>(q.Text) };
                    }
                    else if (q.Type == QuestionType.ListOfDependants)
                    {
                        // Each dependent yields five sections in a fixed order; i + 1 gives a
                        // one-based number, so the second dependent gets 2.
                        var dependents = q.ListOfDependents;

                        var sections =
                            dependents.SelectMany((dep, i) =>
                            {
                                var isRelocating = new PraDependentIsRelocatingSection(dep, i + 1, IsPreviewPage, previewPageTitle, editPageCommand);
                                var about = new PraDependentAboutSection(dep, IsPreviewPage);
                                // Both branches are cast to List<object> so the conditional has
                                // one type and fits the section array.
                                var genders = IsPreviewPage ? (List<object>)new PraRadiobuttonPreviewSection(TextSource.GetText("PRA_GENDER"), dep.Genders) : dep.Genders.ToList<object>(TextSource.GetText("PRA_GENDER"));
                                var membersRelations = IsPreviewPage ? (List<object>)new PraRadiobuttonPreviewSection(TextSource.GetText("PRA_MEMBERRELATION"), dep.RelationshipsToMembers) : dep.RelationshipsToMembers.ToList<object>(TextSource.GetText("PRA_MEMBERRELATION"));
                                var tin = new PraDependentTinSection(dep, IsPreviewPage);

                                // Only the about and TIN sections feed the dependent's validation;
                                // the sequence is lazy, so it reads their items when it is
                                // enumerated.
                                dep.AttachedValidatedItems = about.Concat(tin).Cast<IValidatedItemModel>();

                                return new List<object>[] {
                                    isRelocating,
                                    about,
                                    genders,
                                    membersRelations,
                                    tin
                                };
                            });

                        // The add-dependent row follows all dependents, and only when editing.
                        if (!IsPreviewPage)
                        {
                            var section = new PraAddDependentSection(q);
                            return sections.Concat(new PraAddDependentSection[] { section });

                        }

                        return sections;

                    }
                    else if (q.Type == QuestionType.AddressOptional || q.Type == QuestionType.Address)
                    {
                        var section = new PraAddressInfoSection(q.AddressInfo, IsPreviewPage, previewPageTitle, editPageCommand);

                        // The address model validates exactly the items of this section.
                        q.AddressInfo.AttachedValidatedItems = section.Cast<IValidatedItemModel>();

                        return new PraAddressInfoSection[] { section };
                    }
                    else if (q.Type == QuestionType.ListOfVehicles)
                    {
                        // ToArray runs the selector at once, so every vehicle gets its
                        // AttachedValidatedItems before the add-vehicle row is appended.
                        var sections = q.ListOfVehicles.Select((v, i) =>
                        {
                            var section = new PraVehicleSection(v, i + 1, IsPreviewPage, previewPageTitle, editPageCommand);

                            v.AttachedValidatedItems = section.Cast<IValidatedItemModel>();

                            return section;
                        }).ToArray();

                        if(!IsPreviewPage)
                        {
                            var section = new PraAddVehicleSection(q);

                            // Concat<IList<object>> widens the PraVehicleSection array so the add
                            // row can follow it.
                            return sections.Concat<IList<object>>(new PraAddVehicleSection[] { section });
                        }

                        return sections;
                    }
                    // Plain preview groups under a Title header keep the title and edit command.
                    // Other groups are emitted as a bare list.
                    if(IsPreviewPage && previewPageTitle != null)
                    {
                        return new List<object>[] { list.ToList<object>(previewPageTitle, editPageCommand, true) };
                    }
                    return new List<object>[] { list.ToList<object>() };
                }).ToList();
        }

        /// <summary>
        /// Built on first use and then cached. A PraCountryItem is tested first and awaited; an
        /// argument of any other type that is not a SelectableItemModel does nothing.
        /// </summary>
        public IMvxCommand<object> SelectQuestionCommand => _selectQuestionCommand ?? (_selectQuestionCommand = new MvxAsyncCommand<object>(async (i) =>
        {
            if (i is PraCountryItem lei)
            {
                await lei.SelectCountry();
            }
            else if (i is SelectableItemModel s)
            {
                s.Select();
            }

            return;
        }));


        /// <summary>
        /// Passes this page to the parent's page selection; CreateItems2D hands this command to
        /// title headers as their edit action.
        /// </summary>
        public IMvxCommand SelectThisPageCommand => _selectThisPageCommand ?? (_selectThisPageCommand = new MvxCommand(() =>
        {
            ViewModel.SelectPageCommand.Execute(this);
        }));

        /// <summary>
        /// Sets this page as the parent's current page directly, without SelectPageCommand.
        /// </summary>
        public void EditPage()
        {
            ViewModel.CurrentPage = this;
        }

        public void IsPreviewConfirmedChanged(bool value)
        {
            ViewModel.ShowSubmitButton = value;
        }

        /// <summary>
        /// For callers that change questions outside GetForcedQuestion and need the rows rebuilt.
        /// </summary>
        public void RaiseItems2D()
        {
            RaisePropertyChanged(() => Items2D);
        }

        /// <summary>
        /// Each distinct ElementId in ForceQuestions is shown only if one of its rules matches the
        /// answer, compared case-insensitively as text. For example, with rules (5,"yes"),
        /// (5,"maybe") and (7,"no"), the answer "YES" shows 5 and hides 7. A null answer matches
        /// only rules whose Answer is null.
        /// </summary>
        public void GetForcedQuestion(PraQuestionViewModel question, object answer, int callDepth = 0)
        {
            if (question.ForceQuestions == null)
                return;

            var elements = question.ForceQuestions
                .GroupBy(fq => fq.ElementId)
                .Select(g => new
                {
                    ElementId = g.Key,
                    IsHidden = !g.Any(x => answer == null ? x.Answer == null : x.Answer.ToString().ToLower() == answer.ToString().ToLower())
                })
                .ToArray();

            for (int i = 0; i < elements.Length; i++)
            {
                var element = elements[i];
                // Targets that are not questions on this page are skipped.
                var q = _questions
                    .FirstOrDefault(x => x.QuestionId == element.ElementId);
                if (q != null)
                {
                    q.IsHidden = element.IsHidden;
                    if (q.IsHidden)
                    {
                        // Hiding cascades, so questions that this one had shown disappear as well.
                        HideAllDerivedQuestions(q);
                    }
                    else
                    {
                        if (q.Answer != null)
                        {
                            // A question that is shown again applies its own rules with its stored
                            // answer, so nested conditions refresh too.
                            GetForcedQuestion(q, q.Answer, callDepth + 1);
                        }
                    }
                }
            }

            // Only the outermost call raises Items2D, so one recursive pass causes one rebuild.
            if (callDepth == 0)
            {
                RaisePropertyChanged(() => Items2D);
            }
        }

        /// <summary>
        /// Hides every question reachable through ForceQuestions chains, whatever their answers.
        /// </summary>
        private void HideAllDerivedQuestions(PraQuestionViewModel question)
        {
            var forceQuestions = question.ForceQuestions;
            if (forceQuestions == null)
                return;

            foreach (var q in _questions.Where(q => forceQuestions.Any(fq => q.QuestionId == fq.ElementId)))
            {
                q.IsHidden = true;
                HideAllDerivedQuestions(q);
            }
        }

        /// <summary>
        /// Groups questions by Section alone; GetHashCode uses the same field, so equal items hash
        /// alike.
        /// </summary>
        class QuestionViewModelComparer : IEqualityComparer<PraQuestionViewModel>
        {
            public bool Equals(PraQuestionViewModel x, PraQuestionViewModel y)
            {
                return x.Section == y.Section;
            }

            public int GetHashCode(PraQuestionViewModel obj)
            {
                return obj.Section.GetHashCode();
            }
        }

        /// <summary>
        /// Selects the default on every question that has a predefined answer set and skips those
        /// with none.
        /// </summary>
        private static void SetDefaultPredefinedAnswers(IEnumerable<PraQuestionViewModel> questions)
        {
            foreach (var q in questions)
            {
                q.PredefinedAnswers?.SelectDefault();
            }
        }

        /// <summary>
        /// The first question keeps its existing Section as the base, and each later one gets the
        /// same value or one more. Sections therefore never decrease, each section forms one
        /// unbroken run, and GroupBy in CreateItems2D keeps the runs in page order.
        /// </summary>
        private static void GroupQuestions(IEnumerable<PraQuestionViewModel> questions)
        {
            PraQuestionViewModel prevQ = null;
            foreach (var q in questions)
            {
                if (prevQ == null)
                {
                    prevQ = q;
                    continue;
                }
                else
                {
                    // A question joins the previous one's section when the previous one is a Title
                    // header and this one is not. It also joins when both have the same IsReadOnly
                    // and either they form a Currency/Decimal pair, or they have the same type
                    // other than ListOfDependants, ListOfVehicles or RadioButton. For example,
                    // Title, Text, Text, ListOfDependants, ListOfDependants gives s, s, s, s+1, s+2.
                    if (q.Type != QuestionType.Title && prevQ.Type == QuestionType.Title ||
                        (q.IsReadOnly == prevQ.IsReadOnly &&
                        (q.Type == QuestionType.Currency && prevQ.Type == QuestionType.Decimal ||
                        q.Type == QuestionType.Decimal && prevQ.Type == QuestionType.Currency ||
                        q.Type == prevQ.Type && q.Type != QuestionType.ListOfDependants &&
                        q.Type != QuestionType.ListOfVehicles && q.Type != QuestionType.RadioButton)))
                    {
                        q.Section = prevQ.Section;
                    }
                    else
                    {
                        q.Section = prevQ.Section + 1;
                    }
                    prevQ = q;
                }
            }
        }
    }
}
