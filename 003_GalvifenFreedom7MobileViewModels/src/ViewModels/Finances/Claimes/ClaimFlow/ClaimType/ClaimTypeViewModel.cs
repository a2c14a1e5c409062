/*
 * Drives the first step of a claim flow, where the user picks a claim type from a pill list.
 * OnRefresh loads the move profile and the claim list once per instance, then sets _canValidate,
 * which ValidateTypes checks before running the validator. All three validation rules can fail
 * only for the movement grant choice, and then only because of the move type or existing claims.
 * OnNext validates again and rebuilds the page list through GetFirstSteps, which creates or
 * updates a server draft for movement grant and rental expenses. It then stores the chosen type on
 * the shared parameter and moves on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.MG;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.RE;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Navigation;
using Galvifen.Freedom7.Web.Finance1Models;
using Microsoft.AppCenter.Crashes;
using MvvmCross;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimType
{
    public class ClaimTypeViewModel : PillsViewModel<ClaimTypes>
    {
        /// <summary>
        /// Keys under which the validation rules register their messages; ValidateTypes looks
        /// errors up by key to pick the message it shows.
        /// </summary>
        readonly string mgMoveTypeError = "mgMoveTypeError";
        readonly string mgPreviouslyError = "mgPreviouslyReImbursedError";
        readonly string mgDraftAlreadyExistError = "mgDraftAlreadyExistError";

        private string _errorMessage = string.Empty;
        /// <summary>
        /// Set once the missing bank details notice has been raised, so ViewAppeared raises it at
        /// most once per instance.
        /// </summary>
        private bool _shownBankingMessage;

        public event EventHandler BankInfoMissing;
        private Services.DTO.MoveProfile.MoveProfile _moveProfile;
        /// <summary>
        /// Resolved from the container on every access, whereas DataService resolves its service
        /// once and caches it.
        /// </summary>
        private IMoveProfileService _moveProfileService => Mvx.IoCProvider.Resolve<IMoveProfileService>();
        private IClaimService _claimService;
        public IClaimService DataService => _claimService ?? (_claimService = Mvx.IoCProvider.Resolve<IClaimService>());

        /// <summary>
        /// Claims of the current move, loaded once in OnRefresh. When there is no current move or
        /// the load fails it stays null, and the eligibility checks then find no matching claim.
        /// </summary>
        private List<ClaimListModel> claims;
        public string ErrorMessage
        {
            get => _errorMessage;
            set => SetProperty(ref _errorMessage, value);
        }

        /// <summary>
        /// Hooks the handler that reruns validation whenever SelectedItem changes.
        /// </summary>
        public ClaimTypeViewModel() : base(false)
        {
            PropertyChanged += ClaimTypeViewModel_PropertyChanged;
        }

        protected async override Task OnLoad()
        {
            await base.OnLoad();

            Title = TextSource.GetText("CLAIMS_CLAIMTYPETITLE");
            // Each localized label is paired with its ClaimTypes value, so the selected pill maps
            // straight to a claim type.
            Items.Add(TextSource.GetText("CLAIMS_CLAIMTYPETRAVEL"), ClaimTypes.Travel);
            Items.Add(TextSource.GetText("CLAIMS_CLAIMTYPERETURNTRIPS"), ClaimTypes.ReturnTrips);
            Items.Add(TextSource.GetText("CLAIMS_CLAIMTYPEHOMEEXPENSES"), ClaimTypes.HomeExpenses);
            Items.Add(TextSource.GetText("CLAIMS_CLAIMTYPEOTHEREXPENSES"), ClaimTypes.Other);
            Items.Add(TextSource.GetText("CLAIMS_CLAIMTYPERENTALEXPENSES"), ClaimTypes.RentalExpenses);
            Items.Add(TextSource.GetText("CLAIMS_CLAIMTYPEMOVEMENTEXPENSES"), ClaimTypes.MovementGrant);
        }

        private void ClaimTypeViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(SelectedItem))
            {
                ValidateTypes();
            }
        }

        protected async override Task OnRefresh()
        {
            try
            {
                InitBusyOwner();
                IsBusy = true;

                // Without a current move nothing is loaded, so the checks see no profile and no
                // claims.
                if (AppSettings.CurrentMove != null)
                {
                    // Each load is skipped once its field is set, so later refreshes reuse the
                    // first results.
                    if (_moveProfile == null)
                    {
                        var moveProfile = await _moveProfileService?.GetMoveProfile(AppSettings.CurrentMove.MoveId);
                        _moveProfile = moveProfile;
                    }

                    if (claims == null)
                    {
                        claims = (await DataService.GetClaimList(AppSettings.CurrentMove.MoveId)).ToList();
                    }
                }

                await base.OnRefresh();
            }
            catch(Exception ex)
            {
                // Failures are only reported. The finally block still clears the busy flag and
                // enables validation, so the page works with whatever data did load.
                Crashes.TrackError(ex);
            }
            finally
            {
                IsBusy = false;
                _canValidate = true;
            }
        }

        public override void ViewAppeared()
        {
            base.ViewAppeared();
            if (!_shownBankingMessage)
            {
                // The notice fires only when bank info is reported missing and no draft is being
                // resumed. With a null parameter the nullable comparison is false, so nothing is
                // raised.
                if (_parameter?.HasBankInfo == false && _parameter.DraftState == null)
                {
                    BankInfoMissing?.Invoke(null, EventArgs.Empty);
                    _shownBankingMessage = true;
                }
            }

            // The controller is told that no save is needed and that navigation stays visible. If
            // none is registered, this step is skipped.
            _ = Mvx.IoCProvider.TryResolve(out IClaimFlowController navigationController);
            if (navigationController != null)
            {
                navigationController.IsSaveRequired = false;
                navigationController.ShowNavigation = true;
            }
        }

        /// <summary>
        /// For the initial enrolment type, the profile's first-move flag decides. For any other
        /// type, the profile's move type id must equal the given one. A missing profile or basic
        /// info gives false for initial enrolment.
        /// </summary>
        private bool IsMoveType(string moveTypeId)
        {
            if (moveTypeId == ClaimCategory.MoveType.INIT_ENROLL.Value)
            {
                return _moveProfile?.BasicInfo?.FirstMoveAfterEnrolment == true;
            }
            return _moveProfile?.BasicInfo?.GalvifenMoveTypeId == moveTypeId;
        }

        /// <summary>
        /// A claim of the category counts unless it is a draft or unsuccessful. For example, an MG
        /// claim in Draft or Unsuccessful status does not block a new grant, while one in any other
        /// status does.
        /// </summary>
        private bool IsPreviouslyReImbursed(ClaimCategoryId catId)
        {
            var result = false;

            if (claims != null && claims.Any())
            {
                result = claims.Any(c => c.ExpenseCategoryId == (int)catId && c.Status != ClaimStatus.Draft && c.Status != ClaimStatus.Unsuccessful);
            }

            return result;
        }

        /// <summary>
        /// Only a claim of the category still in Draft status counts here.
        /// </summary>
        private bool IsDraftAlreadyCreated(ClaimCategoryId catId)
        {
            var result = false;

            if (claims != null && claims.Any())
            {
                result = claims.Any(c => c.ExpenseCategoryId == (int)catId && c.Status == ClaimStatus.Draft);
            }

            return result;
        }

        private bool IsCurrentlyMGDraft()
        {
            // True when the draft state carried by the flow parameter is a movement grant draft.
            return _parameter.DraftState is MGDraftState;
        }

        public override void AddValidationRules()
        {
            base.AddValidationRules();

            // Each rule has the form "not movement grant, or condition holds", so any other
            // selection passes all three. Example: with movement grant selected and an
            // unaccompanied move, the first assert is false and its message is recorded under
            // mgMoveTypeError.
            Validator.AddRule(() => mgMoveTypeError,
                () => MvvmValidation.RuleResult.Assert(SelectedItem != ClaimTypes.MovementGrant || !IsMoveType(ClaimCategory.MoveType.UNACCOMPANIED.Value), TextSource.GetText("ELIGIBILITY_RULE_MG_UNACCO")));

            Validator.AddRule(() => mgPreviouslyError,
                () => MvvmValidation.RuleResult.Assert(SelectedItem != ClaimTypes.MovementGrant || !IsPreviouslyReImbursed(ClaimCategoryId.MG), TextSource.GetText("ELIGIBILITY_RULE_MG_EXIST")));


            // An existing MG draft is accepted when it is the one this flow is already editing.
            Validator.AddRule(() => mgDraftAlreadyExistError,
                () => MvvmValidation.RuleResult.Assert(SelectedItem != ClaimTypes.MovementGrant || !IsDraftAlreadyCreated(ClaimCategoryId.MG) || IsCurrentlyMGDraft(), TextSource.GetText("ELIGIBILITY_RULE_MG_EXISTDRAFT")));
        }


        /// <summary>
        /// Shows one message at a time: the move type error is checked first, then the draft error.
        /// When all rules pass, the message is cleared, and NextCommand's can-execute state is
        /// refreshed either way.
        /// </summary>
        private void ValidateTypes()
        {
            if (_canValidate)
            {
                if(!Validate())
                {
                    var lastError = ValidationErrors.FirstOrDefault(x => x.Key.Equals(mgMoveTypeError));

                    if(string.IsNullOrEmpty(lastError.Value))
                    {
                        lastError = ValidationErrors.FirstOrDefault(x => x.Key.Equals(mgDraftAlreadyExistError));
                    }
                    if (string.IsNullOrEmpty(lastError.Value))
                    {
                        lastError = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(mgPreviouslyError)));
                    }

                    ErrorMessage = lastError.Value;
                }
                else
                {
                    ErrorMessage = string.Empty;
                }

                NextCommand?.RaiseCanExecuteChanged(); 
            }
        }

        protected async override Task OnNext()
        {
            try
            {
                // Revalidates before leaving the page; if a rule fails, the user stays here with
                // the message set by ValidateTypes.
                ValidateTypes();
                
                if(!IsValid)
                {
                    return;
                }

                IsBusy = true;

                // The page list is rebuilt from scratch for the chosen type, so pages queued for
                // an earlier choice are dropped.
                _pageNodeManager.ClearAllPages();
                _pageNodeManager.AddPagesToRoot(await GetFirstSteps());
                _pageNodeManager.SetToFirstPage();

                
                // Stored before Next so that the following pages receive the chosen type.
                _parameter.SelectedClaimType = SelectedItem;

                await _pageNodeManager.Next(this, _parameter, true);
            }
            catch (Exception)
            {
            }
            finally
            {
                IsBusy = false;
            }
        }

        protected async override Task OnBack()
        {
            // Going back from this first step also closes the whole claim flow when a controller
            // is registered.
            await _pageNodeManager.Back(this, _parameter);
            
            _ = Mvx.IoCProvider.TryResolve(out IClaimFlowController navigationController);
            if (navigationController != null)
            {
                await navigationController.Close();
            }
        }

        /// <summary>
        /// Always starts with the type-and-category step. Movement grant adds its second step and
        /// rental expenses add eligibility and overview steps. Both create a server draft when new,
        /// otherwise update the existing one, and feed the server result back into the draft state.
        /// </summary>
        private async Task<List<ClaimStep>> GetFirstSteps()
        {                        
            // Zero means no draft id is known; it stays zero when there is no draft state or flow
            // state.
            var draftId = 0;
            if (_parameter.DraftState?.UserFlowState != null)
                draftId = _parameter.DraftState.UserFlowState.claimId;

            var firstSteps = new List<ClaimStep>
            {
                ClaimStep.ClaimTypeAndCategory
            };

            if (SelectedItem == ClaimTypes.MovementGrant)
            {
                firstSteps.Add(ClaimStep.MVG_MVG_2);

                var isDraft = IsCurrentlyMGDraft();

                // An existing MG draft is kept. Any other draft state, including a rental one, is
                // replaced by a fresh MG draft for the move.
                _parameter.DraftState = isDraft ? _parameter.DraftState : new MGDraftState(_parameter.MoveId);

                if (!isDraft)
                {
                    // A new draft drops the pages queued after the current one, and its server id
                    // becomes the current claim id used by later steps.
                    _pageNodeManager.ClearPagesAfterCurrentPage();

                    var draftResult = await DataService.CreateClaimDraft(_parameter.DraftState.ClaimDraft);

                    AppSettings.CurrentClaimId = draftResult.Id;
                    _parameter.DraftState.RefreshUserFlowState(draftResult);
                }
                else
                {
                    // The id read at the start is written back into the flow state before the
                    // update is sent.
                    _parameter.DraftState.UserFlowState.claimId = draftId;

                    var draftResult = await DataService.UpdateClaimDraft(_parameter.DraftState.ClaimDraft);
                    _parameter.DraftState.RefreshUserFlowState(draftResult);
                }
            }
            else if (SelectedItem == ClaimTypes.RentalExpenses)
            {
                firstSteps.Add(ClaimStep.RE_GENERAL_ELIGIBILITY);
                firstSteps.Add(ClaimStep.RE_OVERVIEW);

                // Here the choice between creating and updating depends on whether a draft id was
                // found, not on the draft type.
                _parameter.DraftState = _parameter.DraftState is REDraftState ? _parameter.DraftState : new REDraftState(_parameter.MoveId);

                if (draftId == 0)
                {
                    _pageNodeManager.ClearPagesAfterCurrentPage();

                    var draftResult = await DataService.CreateClaimDraft(_parameter.DraftState.ClaimDraft);

                    AppSettings.CurrentClaimId = draftResult.Id;
                    _parameter.DraftState.RefreshUserFlowState(draftResult);
                }
                else
                {
                    _parameter.DraftState.UserFlowState.claimId = draftId;

                    var draftResult = await DataService.UpdateClaimDraft(_parameter.DraftState.ClaimDraft);
                    _parameter.DraftState.RefreshUserFlowState(draftResult);
                }
            }
            else
            {
                // Other claim types get no draft here. Their first step after type selection is
                // the claim category, whose page creates the draft.
                firstSteps.Add(ClaimStep.ClaimCategory);
            }

            return firstSteps;
        }
    }
}
