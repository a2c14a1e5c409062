/*
 * Runs the transfer medical expense step of the claim flow. It fetches the current move's profile
 * and lists its dependents and spouse as people the user can tick for these expenses. It stores
 * the ticks in each expense's ExpenseModel.Comment as full names joined by "[nbr]", and OnLoad and
 * OnRefresh split that string again to restore the selection. Next, Back and Add each write the
 * Comment first, then push expenses and travellers into the draft, save it and navigate. OnAdd
 * passes RefreshAction to the relative screen, and that callback rebuilds the list through
 * OnRefresh.
 */
using Galvifen.Freedom7.Mobile.Services;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveChooser;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Navigation;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Travellers;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using System;
using System.Linq;
using System.Threading.Tasks;
using static Galvifen.Freedom7.Mobile.ViewModels.Utility.BaseViewModel;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Web.Finance1Models;
using Xamarin.Essentials;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.TravellerInformation;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MedicalExpenses
{
    /// <summary>
    /// Expense step whose extra state is the Dependents list and the move profile it was built
    /// from.
    /// </summary>
    public class TransferMedicalExpenseViewModel : BaseExpenseViewModel<ExpenseDetailsModel>
    {
        /// <summary>
        /// Holds the profile from the latest load or refresh. OnAdd hands it to the relative
        /// screen, so it is null there if no current move was found.
        /// </summary>
        private Services.DTO.MoveProfile.MoveProfile _moveProfile;

        /// <summary>
        /// Resolved from the IoC container on every access instead of being stored in a field.
        /// </summary>
        IMoveProfileService _moveProfileService => Mvx.IoCProvider.Resolve<IMoveProfileService>();
        public TransferMedicalExpenseViewModel() : base()
        {
            // The Add command saves the draft before it navigates to the relative screen; see
            // OnAdd.
            AddDependantCommand = new MvxAsyncCommand(OnAdd);
            // Every expense added to this step gets the date-of-service heading through the
            // handler below.
            ExpenseAdded += TransferMedicalExpenseViewModel_ExpenseAdded;
        }

        /// <summary>
        /// Only relabels the date header of the new expense. Its other fields are left as they
        /// were.
        /// </summary>
        private void TransferMedicalExpenseViewModel_ExpenseAdded(object sender, ExpenseDetailsModel e)
        {
            e.ExpenseModel.DateHeader = TextSource.GetText("CLAIMS_DATEOFSERVICETITLE");
        }

        /// <summary>
        /// A void wrapper so the refresh fits UpdatedCallback. The task from OnRefresh is
        /// discarded, not awaited.
        /// </summary>
        private void RefreshAction() 
        {
            OnRefresh();
        }
        protected override async Task OnLoad()
        {
            // Set before the try, so the title shows even if the load below throws.
            Title = TextSource.GetText("TRANSFER_MED");
            try
            {
                await base.OnLoad();
                IsBusy = true;
                MoveChooserItem moveChooserItem = AppSettings.CurrentMove;

                // With no move chosen the method returns early and Dependents is left unchanged.
                // The finally block still clears IsBusy and sets _isLoaded.
                if (moveChooserItem is null)
                    return;

                _moveProfile = await _moveProfileService?.GetMoveProfile(moveChooserItem.MoveId);

                // Reads the saved expenses of this type. Their Comment strings are used at the end
                // to restore the ticks.
                var expenses = _parameter.DraftState.GetExpenses(ExpenseType.TransferMedicalExpense);

                // Cleared only after the profile fetch, so calling the load again rebuilds the
                // list instead of appending duplicates.
                Dependents.Clear();
                if (_moveProfile?.FamilyDetails is not null)
                {
                    if (_moveProfile.FamilyDetails.Dependents is not null)
                    {
                        foreach (var dependent in _moveProfile.FamilyDetails.Dependents)
                        {
                            // Type 1 marks a dependent. Dependent is kept on the entry because
                            // OnRefresh finds existing dependents by Dependent.DependentId.
                            var d = new DependentViewModel
                            {
                                Model = new TravellersDetailModel
                                {
                                    DependantId = dependent.DependentId,
                                    FirstName = dependent.Person.FirstName,
                                    MiddleName = dependent.Person.MiddleName,
                                    LastName = dependent.Person.LastName,
                                    DateOfBirth = dependent.Person.DateOfBirth.GetValueOrDefault(),
                                    Type = 1,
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

                    if(_moveProfile.FamilyDetails.Spouse is not null)
                    {
                        // A spouse with an empty first name gets no entry at all.
                        if (string.IsNullOrEmpty(_moveProfile.FamilyDetails.Spouse.FirstName) == false)
                        {
                            // Type 2 marks the spouse. No Dependent is set, so OnRefresh finds
                            // this entry by Type instead of by id.
                            var s = new DependentViewModel
                            {
                                Model = new TravellersDetailModel
                                {
                                    FirstName = _moveProfile.FamilyDetails.Spouse.FirstName,
                                    LastName = _moveProfile.FamilyDetails.Spouse.LastName,
                                    MiddleName = _moveProfile.FamilyDetails.Spouse.MiddleName,
                                    DateOfBirth = _moveProfile.FamilyDetails.Spouse.DateOfBirth.GetValueOrDefault(),
                                    Type = 2,
                                    IsRelocating = _moveProfile.FamilyDetails.Spouse.IsRelocating,
                                    Gender = _moveProfile.FamilyDetails.Spouse.Gender,
                                    IsDisclosureInformation = _moveProfile.FamilyDetails.IsDisclosureInfromation,
                                    IsServiceCouple = _moveProfile.FamilyDetails.IsServiceCouple,
                                    TIN = _moveProfile.FamilyDetails.Spouse.TIN
                                },
                                IsSelectedInExpense = false,
                            };

                            Dependents.Add(s);
                        }
                    }
                }

                foreach (var expense in expenses)
                {
                    // A Comment of "Ann Lee[nbr]Tom Lee" splits into "Ann Lee" and "Tom Lee". Any
                    // listed person whose FullName equals one of these exactly is ticked.
                    var persons = expense.ExpenseModel.Comment.Split(new string[]{"[nbr]"}, StringSplitOptions.None);
                    foreach (DependentViewModel dependent in Dependents)
                    {
                        // This only ever sets ticks and never clears them, so a person named in
                        // any expense of this type ends up ticked.
                        if (persons.Any(x => x == dependent.FullName))
                        {
                            dependent.IsSelectedInExpense = true;
                        }
                    }
                }
            }
            finally
            {
                IsBusy = false;
                _isLoaded = true;
            }
        }

        protected override async Task OnRefresh()
        {
            // While refresh is blocked, only the base refresh runs and the list is not touched.
            if (_blockRefresh)
            {
                await base.OnRefresh();
                return;
            }

            var expenses = _parameter.DraftState.GetExpenses(ExpenseType.TransferMedicalExpense);
            // The expense list is refreshed even before the first load has finished. Rebuilding
            // the people list waits until _isLoaded is true.
            RefreshExpenses(expenses);

            if (!_isLoaded)
                return;
            try
            {
                IsBusy = true;
                MoveChooserItem moveChooserItem = AppSettings.CurrentMove;

                // Returning inside the try still clears IsBusy in the finally block. It also skips
                // the base.OnRefresh call at the end of the method.
                if (moveChooserItem is null)
                    return;
                
                _moveProfile = await _moveProfileService?.GetMoveProfile(moveChooserItem.MoveId);
                
                if (_moveProfile?.FamilyDetails is not null)
                {
                    if (_moveProfile.FamilyDetails.Dependents is not null)
                    {
                        foreach (var dependent in _moveProfile.FamilyDetails.Dependents)
                        {
                            // An existing entry is matched by DependentId, so its current tick
                            // survives while its model is replaced below.
                            var m = Dependents.FirstOrDefault(x => x.Dependent is not null && x.Dependent.DependentId == dependent.DependentId);
                            // Despite its name, found becomes true when no entry matched and a new
                            // one was created. For example, a relative added on the relative
                            // screen has a new id, so it is appended unticked.
                            bool found = false;
                            if (m is null)
                            {
                                m = new DependentViewModel
                                {
                                    Dependent = dependent
                                };

                                found = true;
                            }

                            // The model is rebuilt on every refresh so edits made on the
                            // add-relative screen show up here. DateOfBirth is set in this
                            // block, as in the one in OnLoad.
                            m.Model = new TravellersDetailModel
                            {
                                DependantId = dependent.DependentId,
                                FirstName = dependent.Person.FirstName,
                                MiddleName = dependent.Person.MiddleName,
                                LastName = dependent.Person.LastName,
                                DateOfBirth = dependent.Person.DateOfBirth.GetValueOrDefault(),
                                Type = 1,
                                TIN = dependent.Person.TIN,
                                Gender = dependent.Person.Gender,
                                IsRelocating = dependent.Person.IsRelocating,
                                RelationshipToMemberId = dependent.RelationshipToMemberId
                            };

                            // Only new entries are appended. Matched entries are already in the
                            // list and now just carry the fresh model.
                            if (found)
                            {
                                m.IsSelectedInExpense = false;
                                Dependents.Add(m);
                            }
                        }
                    }

                    // The spouse block runs only for a non-empty first name, which is the same
                    // rule OnLoad uses.
                    if (_moveProfile.FamilyDetails.Spouse is not null && !string.IsNullOrEmpty(_moveProfile.FamilyDetails.Spouse.FirstName))
                    {
                        // Looks up the spouse entry that OnLoad built (Type 2). If OnLoad added no
                        // spouse because the first name was empty then, this lookup returns null
                        // and a new unticked spouse entry is appended.
                        var s = Dependents.FirstOrDefault(x => x.Model.Type == 2);
                        bool newSpouse = s is null;
                        if (newSpouse)
                            s = new DependentViewModel { IsSelectedInExpense = false };

                        // Replacing Model keeps the existing spouse entry and its tick, and picks
                        // up any edited spouse details.
                        s.Model = new TravellersDetailModel
                        {
                            FirstName = _moveProfile.FamilyDetails.Spouse.FirstName,
                            LastName = _moveProfile.FamilyDetails.Spouse.LastName,
                            MiddleName = _moveProfile.FamilyDetails.Spouse.MiddleName,
                            DateOfBirth = _moveProfile.FamilyDetails.Spouse.DateOfBirth.GetValueOrDefault(),
                            Type = 2,
                            IsRelocating = _moveProfile.FamilyDetails.Spouse.IsRelocating,
                            Gender = _moveProfile.FamilyDetails.Spouse.Gender,
                            IsDisclosureInformation = _moveProfile.FamilyDetails.IsDisclosureInfromation,
                            IsServiceCouple = _moveProfile.FamilyDetails.IsServiceCouple,
                            TIN = _moveProfile.FamilyDetails.Spouse.TIN
                        };

                        if (newSpouse)
                            Dependents.Add(s);
                    }
                }

                // Ticks are restored from the stored Comments. Because nothing resets them first,
                // ticks already set on the screen stay set.
                foreach (var expense in expenses)
                {
                    var persons = expense.ExpenseModel.Comment.Split(new string[] { "[nbr]" }, StringSplitOptions.None);
                    foreach (DependentViewModel dependent in Dependents)
                    {
                        if (persons.Any(x => x == dependent.FullName))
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
            // The base refresh runs last, after the people list has been rebuilt.
            await base.OnRefresh();
        }

        protected override async Task UpdateDraft()
        {
            // Comment must be written before UpdateExpenses so that the draft carries the current
            // ticks.
            UpdateDependentsInExpenses();
            _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.TransferMedicalExpense);
            _parameter.DraftState.UpdateTravellers(Dependents.ToList());
        }

        void UpdateDependentsInExpenses()
        {
            foreach (var expense in Expenses)
            {
                // Every expense gets the same string. For example, ticking "Ann Lee" and "Tom Lee"
                // gives "Ann Lee[nbr]Tom Lee", and ticking nobody gives an empty string. With no
                // expenses, nothing is written.
                var persons = string.Join("[nbr]", Dependents.Where(d => d.IsSelectedInExpense).Select(dependent => dependent.FullName));
                expense.ExpenseModel.Comment = persons;
            }
        }

        protected override async Task OnNext()
        {
            await base.OnNext();
             // Because of the short-circuit, Validate runs only when IsValid is already true. On
             // failure nothing is saved and no navigation happens.
             if (!IsValid || !Validate())
                return;
            try
            {
                IsBusy = true;
                UpdateDependentsInExpenses();
                // Passes the next step to UpdateExpenses along with the expenses, which the Back
                // path does not.
                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.TransferMedicalExpense, _pageNodeManager.NextStep);
                _parameter.DraftState.UpdateTravellers(Dependents.ToList());
                // The draft is saved before navigating, so the next screen works from the stored
                // state.
                await SaveDraft();
                await _pageNodeManager.Next(this, _parameter, true);

            }
            finally
            {
                IsBusy = false;
            }
        }

        protected override async Task OnBack()
        {
            try
            {
                IsBusy = true;
                UpdateDependentsInExpenses();
                // Same save sequence as OnNext but with the previous step and without validation,
                // so the user can go back with incomplete entries.
                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.TransferMedicalExpense, _pageNodeManager.PreviousStep);
                _parameter.DraftState.UpdateTravellers(Dependents.ToList());
                await SaveDraft();
                await _pageNodeManager.Back(this, _parameter);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task OnAdd()
        {
            try
            {
                IsBusy = true;
                UpdateDependentsInExpenses();
                // Passes the previous step, the same value OnBack uses, before leaving for the
                // relative screen.
                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.TransferMedicalExpense, _pageNodeManager.PreviousStep);
                _parameter.DraftState.UpdateTravellers(Dependents.ToList());
                await SaveDraft();
                // The relative screen receives the cached profile. When that screen calls
                // UpdatedCallback, RefreshAction runs OnRefresh, which fetches the profile again
                // and merges in the changes.
                var nModel = new BaseTravellerInformationModel() { MoveProfile = _moveProfile }; ;
                nModel.UpdatedCallback = RefreshAction;
                await Navigator.Navigate<DependentInformationViewModel, BaseTravellerInformationModel>(nModel);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Bound to the add-relative action and assigned once in the constructor.
        /// </summary>
        public IMvxAsyncCommand AddDependantCommand { get; private set; }
        /// <summary>
        /// Holds the dependents plus at most one spouse entry. OnLoad fills it, OnRefresh merges
        /// into it, and the draft's travellers are taken from it.
        /// </summary>
        public MvxObservableCollection<DependentViewModel> Dependents { get; private set; } = new MvxObservableCollection<DependentViewModel>();
    }
}
