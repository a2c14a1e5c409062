/*
 * Drives a form for editing the spouse of the current move. On load it fetches the gender
 * dictionary and builds a two-choice gender picker, Prepare seeds the three yes/no answers from
 * the traveller details, and validation adds required-answer rules for those answers on top of the
 * base traveller rules. On OK it validates, copies the form into the traveller details and then
 * into the move profile's spouse and family details, prunes the profile, and sends it through the
 * move profile service. Only when that call succeeds does it raise UpdateSuccess and close the
 * screen.
 */
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Dictionary;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.TravellerInformation;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross;
using MvvmValidation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Travellers
{
    public class SpouseInformationViewModel : BaseTravellerInformationViewModel
    {
        /// <summary>
        /// Filled by OnLoad from the "gender" dictionary and used only to build the binary gender
        /// picker.
        /// </summary>
        private IEnumerable<DictionaryItemStringModel> _genders;
        private BinaryOptionModel _genderModel;

        /// <summary>
        /// Error messages for the three yes/no answers; ValidateTraveller sets them and ClearErrors
        /// empties them.
        /// </summary>
        private string _infoToSpouseError;
        private string _isSpouseRelocatingError;
        private string _isServiceCoupleError;

        public IDictionaryService DictionaryService => Mvx.IoCProvider.Resolve<IDictionaryService>();

        public BinaryOptionModel MaleOrFemaleBinaryOptionModel
        {
            get { return _genderModel; }
            set
            {
                SetProperty(ref _genderModel, value);
            }
        }

        public YesNoModel DiscloseInfoToSpouse { get; set; }

        public YesNoModel RelocateWithSpouse { get; set; }

        public YesNoModel IsServiceCouple { get; set; }

        /// <summary>
        /// Raised with a null sender after a successful save, just before the screen closes.
        /// </summary>
        public event EventHandler UpdateSuccess;

        public string InfoToSpouseError
        {
            get => _infoToSpouseError;
            set => SetProperty(ref _infoToSpouseError, value);
        }

        public string IsSpouseRelocatingError
        {
            get => _isSpouseRelocatingError;
            set => SetProperty(ref _isSpouseRelocatingError, value);
        }

        public string IsServiceCoupleError
        {
            get => _isServiceCoupleError;
            set => SetProperty(ref _isServiceCoupleError, value);
        }

        public SpouseInformationViewModel()
        {
            Title = TextSource.GetText("_MOBILE_SPOUSEINFORMATION");
            DiscloseInfoToSpouse = new YesNoModel();
            RelocateWithSpouse = new YesNoModel();
            IsServiceCouple = new YesNoModel();
        }

        /// <summary>
        /// Needs at least two gender entries: with fewer, firstOption is null and reading its Title
        /// throws.
        /// </summary>
        protected async override Task OnLoad()
        {
            var genders = await DictionaryService.Get("gender");

            _genders = genders.Select(d => new DictionaryItemStringModel(d)).ToList();

            // The order is swapped: the first dictionary entry becomes the second option and the
            // second entry becomes the first. For entries [A, B, C] the picker shows B then A, and
            // C is ignored.
            var otherOption = _genders.FirstOrDefault();
            var firstOption = _genders.Skip(1).Take(1).FirstOrDefault();

            MaleOrFemaleBinaryOptionModel = new BinaryOptionModel
            {
                FirstOptionText = firstOption.Title,
                FirstKey = firstOption.Id,
                SecondOptionText = otherOption.Title,
                SecondKey = otherOption.Id,
                SelectedKey = TravellerInformationModel?.TravellersDetail?.Gender
            };
        }

        /// <summary>
        /// Runs base.Prepare first so that TravellerInformationModel is available to read. Each
        /// answer then executes either its yes or its no command, so a null nullable flag is
        /// treated as no.
        /// </summary>
        public override void Prepare(BaseTravellerInformationModel parameter)
        {
            base.Prepare(parameter);
            if (TravellerInformationModel.TravellersDetail.IsServiceCouple.GetValueOrDefault())
            {
                IsServiceCouple.YesSelectedCommand.Execute();
            }
            else
            {
                IsServiceCouple.NoSelectedCommand.Execute();
            }

            if (TravellerInformationModel.TravellersDetail.IsDisclosureInformation.GetValueOrDefault())
            {
                DiscloseInfoToSpouse.YesSelectedCommand.Execute();
            }
            else
            {
                DiscloseInfoToSpouse.NoSelectedCommand.Execute();
            }

            if (TravellerInformationModel.TravellersDetail.IsRelocating)
            {
                RelocateWithSpouse.YesSelectedCommand.Execute();
            }
            else
            {
                RelocateWithSpouse.NoSelectedCommand.Execute();
            }
        }

        /// <summary>
        /// With an empty propertyName every field's message is refreshed; otherwise only the
        /// message for the named property is refreshed.
        /// </summary>
        public override void ValidateTraveller(string propertyName = "")
        {
            // The assignment stores the overall result in IsValid. When everything passes, all
            // messages are cleared and the per-field lookups are skipped.
            if (IsValid = Validate())
            {
                ClearErrors();
                return;
            }

            if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(FirstName)))
            {
                FirstNameError = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(FirstName))).Value;
            }
            if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(LastName)))
            {
                LastNameError = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(LastName))).Value;
            }

            if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(DateOfBirth)))
            {
                DobError = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(DateOfBirth))).Value;
            }
            // Only these six fields get messages here; MiddleName and TIN have none set in this
            // method.
            if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(IsServiceCouple)))
                IsServiceCoupleError = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(IsServiceCouple))).Value;
            if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(DiscloseInfoToSpouse)))
                InfoToSpouseError = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(DiscloseInfoToSpouse))).Value;
            if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(RelocateWithSpouse)))
                IsSpouseRelocatingError = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(RelocateWithSpouse))).Value;
        }

        public override void AddValidationRules()
        {
            base.AddValidationRules();
            // Each rule fails only when neither yes nor no is selected, so either answer satisfies
            // it.
            Validator.AddRule(nameof(IsServiceCouple), () => !IsServiceCouple.IsYesSelected && !IsServiceCouple.IsNoSelected
                ? RuleResult.Invalid(TextSource.GetText("VALUE_IS_REQUIRED"))
                : RuleResult.Valid());

            Validator.AddRule(nameof(DiscloseInfoToSpouse), () => !DiscloseInfoToSpouse.IsYesSelected && !DiscloseInfoToSpouse.IsNoSelected
            ? RuleResult.Invalid(TextSource.GetText("VALUE_IS_REQUIRED"))
            : RuleResult.Valid());

            Validator.AddRule(nameof(RelocateWithSpouse), () => !RelocateWithSpouse.IsYesSelected && !RelocateWithSpouse.IsNoSelected
            ? RuleResult.Invalid(TextSource.GetText("VALUE_IS_REQUIRED"))
            : RuleResult.Valid());
        }

        protected override void ClearErrors()
        {
            base.ClearErrors();
            IsServiceCoupleError = string.Empty;
            InfoToSpouseError = string.Empty;
            IsSpouseRelocatingError = string.Empty;
        }

        protected async override Task OnOk()
        {
            // Called without a name, so every field message is refreshed before the IsValid check.
            ValidateTraveller();
            if (!IsValid) return;

            try
            {
                IsBusy = true;
                // Values go into the traveller detail first and are then copied from it into the
                // profile's spouse, so both hold the same data.
                var tvm = TravellerInformationModel.TravellersDetail;
                tvm.FirstName = FirstName;
                tvm.MiddleName = MiddleName;
                tvm.LastName = LastName;
                // When no date is entered, the stored DateOfBirth keeps its previous value instead
                // of being cleared.
                if (DateOfBirth.HasValue)
                    tvm.DateOfBirth = DateOfBirth.Value;
                tvm.TIN = TIN;
                tvm.IsDisclosureInformation = DiscloseInfoToSpouse.IsYesSelected;
                tvm.IsRelocating = RelocateWithSpouse.IsYesSelected;
                tvm.IsServiceCouple = IsServiceCouple.IsYesSelected;
                tvm.Gender = MaleOrFemaleBinaryOptionModel.SelectedKey;
                var mp = TravellerInformationModel.MoveProfile;
                var sp = mp.FamilyDetails.Spouse;
                sp.FirstName = tvm.FirstName;
                sp.MiddleName = tvm.MiddleName;
                sp.LastName = tvm.LastName;
                sp.DateOfBirth = tvm.DateOfBirth;
                sp.TIN = tvm.TIN;
                sp.IsRelocating = tvm.IsRelocating;
                sp.Gender = tvm.Gender;
                mp.FamilyDetails.IsDisclosureInfromation = tvm.IsDisclosureInformation.GetValueOrDefault();
                mp.FamilyDetails.IsServiceCouple = tvm.IsServiceCouple;

                // This is the same MoveProfile instance as mp, so the spouse edits above are part
                // of what is saved.
                var dto = TravellerInformationModel.MoveProfile;
                BeforeSave(dto);
                await LaunchServAction(() => _moveProfileService.UpdateMoveProfile(AppSettings.CurrentMove.MoveId, dto), false);
                // On failure the method returns here: the finally block still clears IsBusy, but
                // the event is not raised and the screen stays open.
                if (!ServiceSucceeded)
                    return;
            }
            finally
            {
                IsBusy = false;
            }
            UpdateSuccess?.Invoke(null, EventArgs.Empty);
            await Navigator.Close(this);


        }

        /// <summary>
        /// Mutates the profile in place just before sending it. It keeps only the renter or the
        /// home-owner section, depending on IsRenter. It drops the sold property for a renter who
        /// did not own and sell a property within 12 months. It also removes the spouse when the
        /// marital status is the literal "SINGLE".
        /// </summary>
        void BeforeSave(Services.DTO.MoveProfile.MoveProfile dto)
        {
            var md = dto.MoveDetails;
            if (md.IsRenter)
            {
                md.HomeOwnerInfo = null;
            }
            else
            {
                md.RenterInfo = null;
            }
            // After the branch above, RenterInfo can be non-null only when IsRenter is true.
            if (md.RenterInfo != null)
            {
                if (!md.RenterInfo.DidOwnPropertyAndSellIn12Months)
                {
                    md.RenterInfo.SoldProperty = null;
                }
            }
            // This runs after OnOk has written the spouse fields, so for a "SINGLE" status the
            // spouse edits are not sent.
            if (dto.FamilyDetails.MaritalStatusId == "SINGLE")
            {
                dto.FamilyDetails.Spouse = null;
            }
        }
    }
}
