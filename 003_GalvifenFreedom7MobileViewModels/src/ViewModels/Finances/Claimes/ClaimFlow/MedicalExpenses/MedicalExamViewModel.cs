/*
 * Shows the medical exam expenses of a claim draft and lets the user mark which family members
 * each expense covers. OnLoad fetches the move profile for the current move, rebuilds Dependents
 * from its dependents and spouse, and then restores the marks by splitting each expense's Comment
 * on "[nbr]" and matching full names. OnRefresh updates that list in place instead of rebuilding
 * it, and it touches people only once _isLoaded has been set by OnLoad. Before the draft is
 * updated, or before moving next, back or to the add screen, the marked names are joined into
 * every expense's Comment, and the expenses and people are written to _parameter.DraftState.
 */
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.TravellerInformation;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Travellers;
using Galvifen.Freedom7.Web.Finance1Models;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MedicalExpenses
{
    public class MedicalExamViewModel : BaseExpenseViewModel<Models.DataModels.ExpenseDetails.ExpenseDetailsModel>
    {
        /// <summary>
        /// Profile from the latest load or refresh, handed to the dependent information screen by
        /// OnAdd.
        /// </summary>
        private Services.DTO.MoveProfile.MoveProfile _moveProfile;

        public MedicalExamViewModel()
        {
            AddDependantCommand = new MvxAsyncCommand(OnAdd);

            ExpenseAdded += MedicalExamViewModel_ExpenseAdded;
        }

        /// <summary>
        /// Each newly added expense gets the date-of-service caption as its date header.
        /// </summary>
        private void MedicalExamViewModel_ExpenseAdded(object sender, Models.DataModels.ExpenseDetails.ExpenseDetailsModel e)
        {
            e.ExpenseModel.DateHeader = TextSource.GetText("CLAIMS_DATEOFSERVICETITLE");
        }

        /// <summary>
        /// Passed as UpdatedCallback to the dependent information screen; it starts OnRefresh
        /// without waiting for it to finish.
        /// </summary>
        private void RefreshAction()
        {
            OnRefresh();
        }

        /// <summary>
        /// Resolved from the IoC container again on every access.
        /// </summary>
        private IMoveProfileService _moveProfileService => Mvx.IoCProvider.Resolve<IMoveProfileService>();
        public IMvxAsyncCommand AddDependantCommand { get; private set; }
        /// <summary>
        /// Holds the dependents first, in profile order, and then at most one spouse entry.
        /// </summary>
        public MvxObservableCollection<DependentViewModel> Dependents { get; private set; } = new MvxObservableCollection<DependentViewModel>();

        protected override async Task OnLoad()
        {
            Title = TextSource.GetText("TITLE_MEDICAL_EXAM");

            try
            {
                await base.OnLoad();

                IsBusy = true;

                var move = AppSettings.CurrentMove;
                // With no current move the method leaves early, but the finally block still clears
                // IsBusy and sets _isLoaded.
                if (move == null)
                    return;

                _moveProfile = await _moveProfileService?.GetMoveProfile(move.MoveId);

                // Read from the draft before the list is rebuilt, so the marks stored in these
                // expenses can be applied below.
                IEnumerable<Models.DataModels.ExpenseDetails.ExpenseDetailsModel> expenses = _parameter.DraftState.GetExpenses(ExpenseType.MedicalExam);

                // Cleared so that a repeated load does not append the same people twice.
                Dependents.Clear();

                if (_moveProfile?.FamilyDetails != null)
                {
                    if (_moveProfile.FamilyDetails.Dependents != null)
                    {
                        foreach (Services.DTO.MoveProfile.Dependent dependent in _moveProfile.FamilyDetails.Dependents)
                        {
                            // A missing date of birth becomes default(DateTime). Every entry
                            // starts unmarked and is marked only by the name matching below.
                            DependentViewModel d = new DependentViewModel
                            {
                                Model = new TravellersDetailModel
                                {
                                    DependantId = dependent.DependentId,
                                    FirstName = dependent.Person.FirstName,
                                    MiddleName = dependent.Person.MiddleName,
                                    LastName = dependent.Person.LastName,
                                    DateOfBirth = dependent.Person.DateOfBirth.GetValueOrDefault(),
                                    Type = (int)Fin1PersonDataType.Dependents,
                                    TIN = dependent.Person.TIN,
                                    Gender = dependent.Person.Gender,
                                    IsRelocating = dependent.Person.IsRelocating,
                                    RelationshipToMemberId = dependent.RelationshipToMemberId
                                },

                                Dependent = dependent,
                                IsSelectedInExpense = false
                            };

                            Dependents.Add(d);
                        }
                    }

                    var spouse = _moveProfile.FamilyDetails.Spouse;

                    // A spouse without a first name is left out. The spouse entry has no Dependent
                    // object, so OnRefresh finds it by Type instead.
                    if (spouse != null && !string.IsNullOrEmpty(spouse.FirstName))
                    {
                        var s = new DependentViewModel
                        {
                            Model = new TravellersDetailModel
                            {
                                FirstName = spouse.FirstName,
                                LastName = spouse.LastName,
                                MiddleName = spouse.MiddleName,
                                DateOfBirth = spouse.DateOfBirth.GetValueOrDefault(),
                                Type = (int)Fin1PersonDataType.Spouse,
                                IsRelocating = spouse.IsRelocating,
                                Gender = spouse.Gender,
                                IsDisclosureInformation = _moveProfile.FamilyDetails.IsDisclosureInfromation,
                                IsServiceCouple = _moveProfile.FamilyDetails.IsServiceCouple,
                                TIN = spouse.TIN
                            },
                            IsSelectedInExpense = false
                        };

                        Dependents.Add(s);
                    }
                }

                // Example: a Comment of "Ann Lee[nbr]Tom Lee" splits into two names, and any entry
                // whose FullName equals one of them exactly gets marked. Marks are collected
                // across all expenses and are only ever set, never cleared, here.
                foreach (var e in expenses)
                {
                    var selectedDependents = e.ExpenseModel.Comment.Split(new string[] { "[nbr]" }, System.StringSplitOptions.None);

                    foreach (var dependent in Dependents)
                    {
                        if (selectedDependents.Any(x => x == dependent.FullName))
                        {
                            dependent.IsSelectedInExpense = true;
                        }
                    }
                }
            }
            finally
            {
                IsBusy = false;
                // Set in finally, so it is true even after an early return or an exception, which
                // lets OnRefresh reach its profile update.
                _isLoaded = true;
            }
        }

        protected override async Task OnRefresh()
        {
            // While refresh is blocked, only the base refresh runs.
            if (_blockRefresh)
            {
                await base.OnRefresh();

                return;
            }

            IEnumerable<Models.DataModels.ExpenseDetails.ExpenseDetailsModel> expenses = _parameter
                .DraftState
                .GetExpenses(ExpenseType.MedicalExam);

            // The expense list is refreshed even before the first load has finished.
            RefreshExpenses(expenses);

            // Before OnLoad completes, the people list is left alone and base.OnRefresh is not
            // called.
            if (!_isLoaded) return;

            try
            {
                IsBusy = true;

                var move = AppSettings.CurrentMove;
                // Returning here still runs the finally block, but it skips base.OnRefresh at the
                // end.
                if (move == null)
                    return;

                _moveProfile = await _moveProfileService?.GetMoveProfile(move.MoveId);

                if (_moveProfile?.FamilyDetails != null)
                {
                    if (_moveProfile.FamilyDetails.Dependents != null)
                    {
                        foreach (Services.DTO.MoveProfile.Dependent dependent in _moveProfile.FamilyDetails.Dependents)
                        {
                            // Dependents are matched by DependentId. An existing entry keeps its
                            // Dependent object and its mark, and only its Model is replaced.
                            // Entries no longer in the profile stay in the list.
                            DependentViewModel d = Dependents.FirstOrDefault(x => x.Dependent != null && x.Dependent.DependentId == dependent.DependentId);
                            var isNew = false;

                            if (d == null)
                            {
                                d = new DependentViewModel { Dependent = dependent };
                                isNew = true;
                            }

                            d.Model = new TravellersDetailModel
                            {
                                DependantId = dependent.DependentId,
                                FirstName = dependent.Person.FirstName,
                                MiddleName = dependent.Person.MiddleName,
                                LastName = dependent.Person.LastName,
                                DateOfBirth = dependent.Person.DateOfBirth.GetValueOrDefault(),
                                Type = (int)Fin1PersonDataType.Dependents,
                                TIN = dependent.Person.TIN,
                                Gender = dependent.Person.Gender,
                                IsRelocating = dependent.Person.IsRelocating,
                                RelationshipToMemberId = dependent.RelationshipToMemberId
                            };

                            if (isNew)
                            {
                                d.IsSelectedInExpense = false;
                                Dependents.Add(d);
                            }
                        }
                    }

                    var spouse = _moveProfile.FamilyDetails.Spouse;

                    if (spouse != null && !string.IsNullOrEmpty(spouse.FirstName))
                    {
                        // The spouse is matched by Type, so only the first spouse entry is ever
                        // updated.
                        var spouseItem = Dependents.FirstOrDefault(x => x.Model.Type == (int)Fin1PersonDataType.Spouse);
                        var isNewSpouse = spouseItem == null;

                        if (isNewSpouse)
                            spouseItem = new DependentViewModel();

                        spouseItem.Model = new TravellersDetailModel
                        {
                            FirstName = spouse.FirstName,
                            LastName = spouse.LastName,
                            MiddleName = spouse.MiddleName,
                            DateOfBirth = spouse.DateOfBirth.GetValueOrDefault(),
                            Type = (int)Fin1PersonDataType.Spouse,
                            IsRelocating = spouse.IsRelocating,
                            Gender = spouse.Gender,
                            IsDisclosureInformation = _moveProfile.FamilyDetails.IsDisclosureInfromation,
                            IsServiceCouple = _moveProfile.FamilyDetails.IsServiceCouple,
                            TIN = spouse.TIN
                        };

                        if (isNewSpouse)
                        {
                            spouseItem.IsSelectedInExpense = false;
                            Dependents.Add(spouseItem);
                        }
                    }
                }

                // This applies the same name matching as OnLoad, so marks from the stored Comments
                // are added to the current ones but never removed.
                foreach (var e in expenses)
                {
                    var selectedDependents = e.ExpenseModel.Comment.Split(new string[] { "[nbr]" }, System.StringSplitOptions.None);

                    foreach (var dependent in Dependents)
                    {
                        if (selectedDependents.Any(x => x == dependent.FullName))
                        {
                            dependent.IsSelectedInExpense = true;
                        }
                    }
                }
            }
            finally
            {
                IsBusy = false;
            }

            await base.OnRefresh();
        }

        /// <summary>
        /// Writes expenses and people to the draft without passing a step and without saving it.
        /// </summary>
        protected override async Task UpdateDraft()
        {
            UpdateDependentsInExpenses();

            _parameter.DraftState.UpdateExpenses(
                Expenses,
                ExpenseType.MedicalExam);

            _parameter.DraftState.UpdateTravellers(
                Dependents.ToList());
        }

        /// <summary>
        /// Every expense gets the same string. Example: with Ann Lee and Tom Lee marked, each
        /// Comment becomes "Ann Lee[nbr]Tom Lee". With nobody marked, it becomes an empty string.
        /// </summary>
        private void UpdateDependentsInExpenses()
        {
            foreach (var expense in this.Expenses)
            {
                expense.ExpenseModel.Comment = string.Join("[nbr]", Dependents.Where(d => d.IsSelectedInExpense).Select(d => d.FullName));
            }
        }

        /// <summary>
        /// base.OnNext runs first. If validation then fails, the method returns without writing to
        /// the draft or navigating.
        /// </summary>
        protected override async Task OnNext()
        {
            await base.OnNext();

            if (!IsValid || !Validate())
                return;

            try
            {
                IsBusy = true;

                // The Comments must be rebuilt before UpdateExpenses so the stored expenses carry
                // the current marks.
                UpdateDependentsInExpenses();

                // Stores NextStep together with the expenses.
                _parameter.DraftState.UpdateExpenses(
                    Expenses,
                    ExpenseType.MedicalExam,
                    _pageNodeManager.NextStep);

                _parameter.DraftState.UpdateTravellers(
                    Dependents.ToList());

                // The draft is saved before navigating, so the next page reads the updated state.
                await SaveDraft();

                await _pageNodeManager.Next(this, _parameter, true);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Unlike OnNext, no validation runs, so a page with invalid content can still be stored
        /// and left.
        /// </summary>
        protected override async Task OnBack()
        {
            try
            {
                IsBusy = true;

                UpdateDependentsInExpenses();

                // Stores PreviousStep together with the expenses.
                _parameter.DraftState.UpdateExpenses(
                    Expenses,
                    ExpenseType.MedicalExam,
                    _pageNodeManager.PreviousStep);

                _parameter.DraftState.UpdateTravellers(
                    Dependents.ToList());

                await SaveDraft();

                await _pageNodeManager.Back(this, _parameter);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Stores and saves the draft the same way OnBack does, including PreviousStep, and then
        /// opens the dependent information screen.
        /// </summary>
        private async Task OnAdd()
        {
            try
            {
                IsBusy = true;

                UpdateDependentsInExpenses();

                _parameter.DraftState.UpdateExpenses(
                    Expenses,
                    ExpenseType.MedicalExam,
                    _pageNodeManager.PreviousStep);

                _parameter.DraftState.UpdateTravellers(
                    Dependents.ToList());

                await SaveDraft();

                // The screen gets the current profile and RefreshAction, so a person added there
                // can appear in Dependents through OnRefresh.
                var model = new BaseTravellerInformationModel
                {
                    MoveProfile = _moveProfile,
                    UpdatedCallback = RefreshAction
                };

                await Navigator.Navigate<DependentInformationViewModel, BaseTravellerInformationModel>(model);
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
