/*
 * Builds and keeps up to date the list of people on a claim: the member, each dependent, and a
 * spouse who has a first name. Each person is a DependentViewModel row with a yes/no answer held
 * in WentOnHouseHuntingTrip. OnLoad fetches the move profile for AppSettings.CurrentMove, rebuilds
 * the rows, sets each answer from the draft state and attaches handlers. OnRefresh does nothing
 * until OnLoad has set _isLoaded. The detail screens opened from OnAdd and OnEditProfile get
 * RefreshAction as their callback, so OnRefresh re-reads the profile and updates rows in place.
 * IsValid is true when at least one row answers yes, and Next, Back, Add and Edit all write the
 * rows into the draft and save it before navigating.
 */
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Dictionary;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Extensions;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.TravellerInformation;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Web.Finance1Models;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Travellers
{
    public class TravellersViewModel : ClaimBaseViewModel
    {
        /// <summary>
        /// Resolved from the MvvmCross IoC container on every access rather than held in a field;
        /// DictionaryService below works the same way.
        /// </summary>
        private IMoveProfileService _moveProfileService => Mvx.IoCProvider.Resolve<IMoveProfileService>();
        public IMvxAsyncCommand AddCommand { get; private set; }
        /// <summary>
        /// Filled in OnLoad from the "relationships" dictionary, with each entry wrapped as a
        /// DictionaryItemStringModel.
        /// </summary>
        private IEnumerable<DictionaryItemStringModel> _relations;
        /// <summary>
        /// Fetched again by both OnLoad and OnRefresh, and passed to every detail screen this view
        /// model opens.
        /// </summary>
        private Services.DTO.MoveProfile.MoveProfile _moveProfile;
        public IDictionaryService DictionaryService => Mvx.IoCProvider.Resolve<IDictionaryService>();

        /// <summary>
        /// OnLoad orders the rows as member, dependents, then spouse. OnRefresh relies on the
        /// member being first and appends any new rows at the end. Model.Type tells the rows apart:
        /// 0 is the member, 1 a dependent, 2 the spouse.
        /// </summary>
        public MvxObservableCollection<DependentViewModel> Dependents { get; private set; } = new MvxObservableCollection<DependentViewModel>();

        public TravellersViewModel() 
        {
            AddCommand = new MvxAsyncCommand(OnAdd);
        }

        /// <summary>
        /// Passed to detail screens as UpdatedCallback. It starts OnRefresh without awaiting it, so
        /// the refresh runs on after this method returns.
        /// </summary>
        void RefreshAction()
        {
            OnRefresh();
        }

        protected override async Task OnRefresh()
        {
            // _isLoaded is set only in OnLoad's finally block, so a callback that arrives before
            // the first load finishes is ignored.
            if (!_isLoaded)
                return;

            try
            {
                IsBusy = true;

                var selectedItem = AppSettings.CurrentMove;

                if (selectedItem == null)
                    return;

                // Re-fetching the profile makes edits saved on a detail screen show up in the
                // rows.
                _moveProfile = await _moveProfileService?.GetMoveProfile(selectedItem.MoveId);

                // This is the member row only because OnLoad adds the member first; an empty list
                // skips the member update.
                var currentTraveller = Dependents?.FirstOrDefault();

                if (currentTraveller != null)
                {
                    // The whole model is replaced with profile values. DependantId 0 and Type 0
                    // mark this as the member row, as in OnLoad.
                    currentTraveller.Model = new TravellersDetailModel
                    {
                        DependantId = 0,
                        FirstName = _moveProfile.BasicInfo.FirstName,
                        MiddleName = _moveProfile.BasicInfo.MiddleName,
                        LastName = _moveProfile.BasicInfo.LastName,
                        Type = 0,
                        TIN = _moveProfile.BasicInfo.TIN,
                        Gender = _moveProfile.BasicInfo.Gender
                    };

                    // The member's answer is re-applied from the draft on each refresh.
                    if (_parameter.DraftState.IsMemberTravelling())
                    {
                        currentTraveller.WentOnHouseHuntingTrip.YesSelectedCommand.Execute();
                    }
                    else
                    {
                        currentTraveller.WentOnHouseHuntingTrip.NoSelectedCommand.Execute();
                    }

                    // When the profile has no date of birth, the new model keeps its initial
                    // value.
                    if (_moveProfile.BasicInfo.DateOfBirth.HasValue)
                        currentTraveller.Model.DateOfBirth = _moveProfile.BasicInfo.DateOfBirth.Value;
                }


                if (_moveProfile?.FamilyDetails != null)
                {
                    if (_moveProfile.FamilyDetails.Dependents != null)
                    {
                        foreach (var item in _moveProfile.FamilyDetails.Dependents)
                        {
                            // Only dependent rows have Dependent set, so member and spouse rows
                            // can never match here. A profile dependent with no row yet gets a new
                            // one; for example, one just added through OnAdd.
                            var existItem = Dependents.FirstOrDefault(x => x.Dependent != null && x.Dependent.DependentId == item.DependentId);
                            var isNew = false;

                            if (existItem == null)
                            {
                                existItem = new DependentViewModel
                                {
                                    Question = string.Format(TextSource.GetText("DYNAMIC_DID_INDIVIDUAL_GO"), _parameter?.DraftState?.ShortName?.ShortNameToLocalizedString(TextSource)),
                                    Dependent = item
                                };

                                isNew = true;
                            }

                            // Existing and new dependent rows both get a fresh model from the
                            // profile. An existing row's Dependent object is not replaced.
                            existItem.Model = new TravellersDetailModel
                            {
                                DependantId = item.DependentId,
                                FirstName = item.Person.FirstName,
                                MiddleName = item.Person.MiddleName,
                                LastName = item.Person.LastName,
                                Type = 1,
                                TIN = item.Person.TIN,
                                Gender = item.Person.Gender,
                                IsRelocating = item.Person.IsRelocating,
                                RelationshipToMemberId = item.RelationshipToMemberId
                            };

                            if (item.Person.DateOfBirth.HasValue)
                                existItem.Model.DateOfBirth = item.Person.DateOfBirth.Value;

                            existItem.RelationshipFormatted = TextSource.GetText("CLAIMS_RELATIONSHIP_DEPENDANT");

                            // Handlers are wired only for rows created in this pass, so rows
                            // already in the list are not subscribed a second time.
                            if (isNew)
                            {
                                existItem.EditProfile += OnEditProfile;
                                existItem.WentOnHouseHuntingTrip.YesSelected += SelectedTravellers_Changed;
                                existItem.WentOnHouseHuntingTrip.NoSelected += SelectedTravellers_Changed;

                                Dependents.Add(existItem);

                                // Only new rows take their answer from the draft: yes when the
                                // draft lists the dependent as travelling, otherwise no. Existing
                                // dependent rows keep their current answer.
                                if (existItem.Model.DependantId.HasValue)
                                {
                                    if (_parameter.DraftState.IsDependantTravellingWith(existItem.Model.DependantId.Value))
                                    {
                                        existItem.WentOnHouseHuntingTrip.YesSelectedCommand.Execute();
                                    }
                                }

                                if (_parameter.DraftState.IsDependantTravellingWith(existItem.Model.DependantId.Value))
                                {
                                    existItem.WentOnHouseHuntingTrip.YesSelectedCommand.Execute();
                                }
                                else
                                {
                                    existItem.WentOnHouseHuntingTrip.NoSelectedCommand.Execute();
                                }
                            }
                        }
                    }

                    var spouse = _moveProfile.FamilyDetails.Spouse;

                    if (spouse != null && !string.IsNullOrEmpty(spouse.FirstName))
                    {
                        // The spouse row is found by Type 2. If OnLoad found no spouse with a
                        // first name, a new row is built and wired here.
                        var spouseViewModel =
                            Dependents.FirstOrDefault(x => x.Model.Type == 2);

                        // A spouse row built here gets the same three handlers that OnLoad
                        // attaches to its rows.
                        if (spouseViewModel == null)
                        {
                            spouseViewModel = new DependentViewModel
                            {
                                Question = string.Format(TextSource.GetText("DYNAMIC_DID_INDIVIDUAL_GO"), _parameter?.DraftState?.ShortName?.ShortNameToLocalizedString(TextSource)),
                                RelationshipFormatted = TextSource.GetText("CLAIMS_RELATIONSHIP_SPOUSE")
                            };

                            spouseViewModel.EditProfile += OnEditProfile;
                            spouseViewModel.WentOnHouseHuntingTrip.YesSelected += SelectedTravellers_Changed;
                            spouseViewModel.WentOnHouseHuntingTrip.NoSelected += SelectedTravellers_Changed;
                        }

                        // The spouse model is rebuilt on every refresh. It carries the
                        // family-level IsDisclosureInformation and IsServiceCouple values, and
                        // DependantId is not set.
                        spouseViewModel.Model = new TravellersDetailModel
                        {
                            FirstName = spouse.FirstName,
                            LastName = spouse.LastName,
                            MiddleName = spouse.MiddleName,
                            Type = 2,
                            IsRelocating = spouse.IsRelocating,
                            Gender = spouse.Gender,
                            IsDisclosureInformation = _moveProfile.FamilyDetails.IsDisclosureInfromation,
                            IsServiceCouple = _moveProfile.FamilyDetails.IsServiceCouple,
                            TIN = spouse.TIN
                        };

                        if (spouse.DateOfBirth.HasValue)
                            spouseViewModel.Model.DateOfBirth = spouse.DateOfBirth.Value;

                        // The row is added only when it was created above; an existing spouse row
                        // is already in the list.
                        if (!Dependents.Contains(spouseViewModel))
                            Dependents.Add(spouseViewModel);

                        // Unlike existing dependents, the spouse's answer is re-applied from the
                        // draft on every refresh.
                        if (_parameter.DraftState.IsSpouseTravellingWith())
                        {
                            spouseViewModel.WentOnHouseHuntingTrip.YesSelectedCommand.Execute();
                        }
                        else
                        {
                            spouseViewModel.WentOnHouseHuntingTrip.NoSelectedCommand.Execute();
                        }
                    }
                }
            }
            finally
            {
                // Runs in finally, so it also applies after an early return or an exception. For
                // example, member no and spouse yes gives true; all rows no gives false.
                IsValid = Dependents?.Any(x => x.WentOnHouseHuntingTrip.IsYesSelected) == true;

                IsBusy = false;
            }
        }

        protected override async Task OnLoad()
        {
            try
            {
                // The base load runs before anything here reads _parameter or TextSource.
                await base.OnLoad();
                IsBusy = true;
                Title = TextSource.GetText("CLAIMS_TRIPPEOPLETITLE");
                // If the short name is null, the ?. chain yields null and the concatenation leaves
                // the instruction text with a trailing space.
                Instruction = TextSource.GetText("CLAIMS_DEPENDANT_INSTRUCTION") + " " + _parameter?.DraftState?.ShortName?.ShortNameToLocalizedString(TextSource);

                var selectedItem = AppSettings.CurrentMove;

                // Returning here leaves Dependents as it was. The finally block still computes
                // IsValid and sets _isLoaded.
                if (selectedItem == null)
                    return;

                _moveProfile = await _moveProfileService?.GetMoveProfile(selectedItem.MoveId);

                var relations = await DictionaryService.Get("relationships");

                _relations = relations.Select(d => new DictionaryItemStringModel(d)).ToList();

                // Clearing makes a repeated load rebuild the rows instead of adding duplicates.
                Dependents.Clear();

                // One question string is shared by every row. A null short name formats as an
                // empty placeholder.
                var orName = string.Format(TextSource.GetText("DYNAMIC_DID_INDIVIDUAL_GO"), _parameter?.DraftState?.ShortName?.ShortNameToLocalizedString(TextSource));
 
                // Member row: DependantId 0 and Type 0. A missing date of birth becomes the type's
                // default through GetValueOrDefault.
                var traveler = new DependentViewModel
                {
                    Question = orName,
                    Model = new TravellersDetailModel
                    {
                        DependantId = 0,
                        FirstName = _moveProfile.BasicInfo.FirstName,
                        MiddleName = _moveProfile.BasicInfo.MiddleName,
                        LastName = _moveProfile.BasicInfo.LastName,
                        DateOfBirth = _moveProfile.BasicInfo.DateOfBirth.GetValueOrDefault(),
                        Type = 0,
                        TIN = _moveProfile.BasicInfo.TIN,
                        Gender = _moveProfile.BasicInfo.Gender
                    },
                };

                Dependents.Add(traveler);

                // The member row is the only row here that always gets an explicit yes or no from
                // the draft.
                if (_parameter.DraftState.IsMemberTravelling())
                {
                    traveler.WentOnHouseHuntingTrip.YesSelectedCommand.Execute();
                }
                else
                {
                    traveler.WentOnHouseHuntingTrip.NoSelectedCommand.Execute();
                }

                if (_moveProfile?.FamilyDetails != null)
                {
                    if (_moveProfile.FamilyDetails.Dependents != null)
                    {
                        foreach (var item in _moveProfile.FamilyDetails.Dependents)
                        {
                            // Setting Dependent lets OnRefresh later find this row by DependentId.
                            var itemViewModel = new DependentViewModel
                            {
                                Question = orName,
                                Model = new TravellersDetailModel
                                {
                                    DependantId = item.DependentId,
                                    FirstName = item.Person.FirstName,
                                    MiddleName = item.Person.MiddleName,
                                    LastName = item.Person.LastName,
                                    DateOfBirth = item.Person.DateOfBirth.GetValueOrDefault(),
                                    Type = 1,
                                    TIN = item.Person.TIN,
                                    Gender = item.Person.Gender,
                                    IsRelocating = item.Person.IsRelocating,
                                    RelationshipToMemberId = item.RelationshipToMemberId
                                },
                                Dependent = item,
                                RelationshipFormatted = TextSource.GetText("CLAIMS_RELATIONSHIP_DEPENDANT")
                            };
  
                            Dependents.Add(itemViewModel);

                            // Only yes is set here. Dependents that are not travelling get their
                            // no from the loop below.
                            if (itemViewModel.Model.DependantId.HasValue)
                            {
                                if (_parameter.DraftState.IsDependantTravellingWith(itemViewModel.Model.DependantId.Value))
                                {
                                    itemViewModel.WentOnHouseHuntingTrip.YesSelectedCommand.Execute();
                                }
                            }
                        }
                    }

                    var spouse = _moveProfile.FamilyDetails.Spouse;

                    // A spouse without a first name gets no row at all.
                    if (spouse != null && !string.IsNullOrEmpty(spouse.FirstName))
                    {
                        var spouseViewModel = new DependentViewModel
                        {
                            Question = orName,
                            Model = new TravellersDetailModel
                            {
                                FirstName = spouse.FirstName,
                                LastName = spouse.LastName,
                                MiddleName = spouse.MiddleName,
                                DateOfBirth = spouse.DateOfBirth.GetValueOrDefault(),
                                Type = 2,
                                IsRelocating = spouse.IsRelocating,
                                Gender = spouse.Gender,
                                IsDisclosureInformation = _moveProfile.FamilyDetails.IsDisclosureInfromation,
                                IsServiceCouple = _moveProfile.FamilyDetails.IsServiceCouple,
                                TIN = spouse.TIN
                            },
                            RelationshipFormatted = TextSource.GetText("CLAIMS_RELATIONSHIP_SPOUSE")
                        };

                        Dependents.Add(spouseViewModel);

                        if (_parameter.DraftState.IsSpouseTravellingWith())
                        {
                            spouseViewModel.WentOnHouseHuntingTrip.YesSelectedCommand.Execute();
                        }
                        else
                        {
                            spouseViewModel.WentOnHouseHuntingTrip.NoSelectedCommand.Execute();
                        }
                    }
                }

                // Every row left without a yes is set to no, so each row ends with an explicit
                // answer. Handlers are removed before they are added so that a row keeps one
                // subscription per event. The commands above ran before these handlers were
                // attached, so IsValid is computed in finally instead.
                foreach (var item in Dependents)
                {
                    if(!item.WentOnHouseHuntingTrip.IsYesSelected)
                        item.WentOnHouseHuntingTrip.NoSelectedCommand.Execute();

                    item.EditProfile -= OnEditProfile;
                    item.EditProfile += OnEditProfile;
                    item.WentOnHouseHuntingTrip.YesSelected -= SelectedTravellers_Changed;
                    item.WentOnHouseHuntingTrip.YesSelected += SelectedTravellers_Changed;
                    item.WentOnHouseHuntingTrip.NoSelected -= SelectedTravellers_Changed;
                    item.WentOnHouseHuntingTrip.NoSelected += SelectedTravellers_Changed;
                }
            }
            finally
            {
                // _isLoaded is set even when loading returned early or threw, which allows later
                // OnRefresh calls.
                IsValid = Dependents?.Any(x => x.WentOnHouseHuntingTrip.IsYesSelected) == true;

                IsBusy = false;
                _isLoaded = true;
            }
        }

        /// <summary>
        /// Attached to both the yes and the no event of every row, so each answer change re-applies
        /// the "at least one yes" rule.
        /// </summary>
        private void SelectedTravellers_Changed(object sender, EventArgs e)
        {
            IsValid = Dependents?.Any(x => x.WentOnHouseHuntingTrip.IsYesSelected) == true;
        }

        /// <summary>
        /// Removing before adding keeps a single EditProfile subscription even if this runs more
        /// than once. The yes/no handlers are not touched here.
        /// </summary>
        void SubscribeToOnEditProfile()
        {
            foreach (var item in Dependents)
            {
                item.EditProfile -= OnEditProfile;
                item.EditProfile += OnEditProfile;
            }
        }

        /// <summary>
        /// Re-attaches the edit handlers that ViewDisappeared detached, so edit requests are
        /// handled only while the view is shown.
        /// </summary>
        public override void ViewAppeared()
        {
            base.ViewAppeared();

            SubscribeToOnEditProfile();
        }

        public override void ViewDisappeared()
        {
            base.ViewDisappeared();

            foreach (var item in Dependents)
                item.EditProfile -= OnEditProfile;
        }

        /// <summary>
        /// Writes the current rows into the draft without a step argument; the navigation methods
        /// below pass one.
        /// </summary>
        protected override async Task UpdateDraft()
        {
            _parameter.DraftState.UpdateTravellers(Dependents.ToList());
        }

        protected override async Task OnNext()
        {
            // True only when a dependent row (Type 1) answered yes. The member and spouse do not
            // count. This is set before the try, so it holds even if saving fails.
            _parameter.HasDependents = Dependents.Any(x => x.WentOnHouseHuntingTrip.IsYesSelected && x.Model.Type == 1);

            try
            {
                IsBusy = true;
                // The draft is updated before SaveDraft, so the saved draft has the current
                // answers and the next step.
                _parameter.DraftState.UpdateTravellers(Dependents.ToList(), _pageNodeManager.NextStep);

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
                // Same order as OnNext, but the draft records the previous step.
                _parameter.DraftState.UpdateTravellers(Dependents.ToList(), _pageNodeManager.PreviousStep);
                await SaveDraft();
                await _pageNodeManager.Back(this, _parameter);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Saves the current answers before leaving, since OnRefresh does not reset existing rows
        /// from the draft. No TravellersDetail is passed, so the dependent screen opens without an
        /// existing traveller model. RefreshAction then appends the new dependent as a new row.
        /// </summary>
        async Task OnAdd()
        {
            try
            {
                IsBusy = true;
                _parameter.DraftState.UpdateTravellers(Dependents.ToList());
                await SaveDraft();
                var informationModel = new BaseTravellerInformationModel
                {
                    MoveProfile = _moveProfile,
                    UpdatedCallback = RefreshAction
                };

                await Navigator.Navigate<DependentInformationViewModel, BaseTravellerInformationModel>(informationModel);
            }
            finally
            {
                IsBusy = false;
            }
        }

        void Information_Updated(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Raised by a row. The draft is saved first so the answers survive the navigation.
        /// </summary>
        async void OnEditProfile(object sender, EventArgs e)
        {
            try
            {
                IsBusy = true;
                _parameter.DraftState.UpdateTravellers(Dependents.ToList()); 
                await SaveDraft();
                // Matches the sender by reference; a sender that is not one of the current rows
                // leads to no navigation.
                var dependent = Dependents.FirstOrDefault(x => x == sender);

                if (dependent != null)
                {
                    // The row type selects the screen: 1 opens the dependent screen, 0 the member
                    // screen, 2 the spouse screen, and any other value does nothing. Each screen
                    // gets the row's model, the profile and RefreshAction.
                    if (dependent.Model.Type == 1)
                    {
                        var informationModel = new BaseTravellerInformationModel
                        {
                            TravellersDetail = dependent.Model,
                            MoveProfile = _moveProfile,
                            UpdatedCallback = RefreshAction
                        };

                        await Navigator.Navigate<DependentInformationViewModel, BaseTravellerInformationModel>(informationModel);
                    }
                    else if (dependent.Model.Type == 0)
                    {
                        var informationModel = new BaseTravellerInformationModel
                        {
                            TravellersDetail = dependent.Model,
                            MoveProfile = _moveProfile,
                            UpdatedCallback = RefreshAction
                        };

                        await Navigator.Navigate<MemberInformationViewModel, BaseTravellerInformationModel>(informationModel);
                    }
                    else if (dependent.Model.Type == 2)
                    {
                        var informationModel = new BaseTravellerInformationModel
                        {
                            TravellersDetail = dependent.Model,
                            MoveProfile = _moveProfile,
                            UpdatedCallback = RefreshAction
                        };

                        await Navigator.Navigate<SpouseInformationViewModel, BaseTravellerInformationModel>(informationModel);
                    }
                }
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
