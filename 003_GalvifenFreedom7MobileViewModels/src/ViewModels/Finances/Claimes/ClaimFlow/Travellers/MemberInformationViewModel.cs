/*
 * Edits the member's own details and saves the move profile that holds them. OnLoad builds the
 * gender choice from the "gender" dictionary. OnOk validates, copies the form into the shared
 * TravellersDetail and mirrors the same values into the profile's BasicInfo. It then prunes the
 * profile in BeforeSave and sends it to the move profile service. UpdateSuccess fires and the
 * screen closes only after the service call succeeds.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Dictionary;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.TravellerInformation;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using System.Collections.Generic;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using MvvmCross;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Travellers
{
    public class MemberInformationViewModel : BaseTravellerInformationViewModel
    {
        IEnumerable<DictionaryItemStringModel> _genders;
        BinaryOptionModel _genderModel;

        public IDictionaryService DictionaryService => Mvx.IoCProvider.Resolve<IDictionaryService>();

        public event EventHandler UpdateSuccess;

        public BinaryOptionModel MaleOrFemaleBinaryOptionModel
        {
            get => _genderModel;
            set => SetProperty(ref _genderModel, value);
        }

        public MemberInformationViewModel()
        {
            Title = TextSource.GetText("PRA_MEMINFOPAGE");
        }

        protected override async Task OnLoad()
        {
            List<DictionaryItem> gendersColl = await DictionaryService.Get("gender");
            _genders = gendersColl.Select(d => new DictionaryItemStringModel(d)).ToList();

            // The second dictionary entry becomes the first option and the first entry the second.
            // For a list [A, B], the first option is B. Skip(1).Take(1).FirstOrDefault() returns
            // the second item, or null if there is none.
            var femaleGen = _genders.FirstOrDefault();
            var maleGen = _genders.Skip(1).Take(1).FirstOrDefault();

            MaleOrFemaleBinaryOptionModel = new BinaryOptionModel
            {
                FirstOptionText = maleGen.Title,
                FirstKey = maleGen.Id,
                SecondOptionText = femaleGen.Title,
                SecondKey = femaleGen.Id,
                SelectedKey = TravellerInformationModel.TravellersDetail.Gender?.ToUpper()
            };
        }

        protected override async Task OnOk()
        {
            ValidateTraveller();

            if (!IsValid)
                return;

            try
            {
                IsBusy = true;
                var dtoDetail = TravellerInformationModel.TravellersDetail;

                dtoDetail.FirstName = FirstName;
                dtoDetail.MiddleName = MiddleName;
                dtoDetail.LastName = LastName;
                // A cleared date keeps the previously stored one.
                if (DateOfBirth != null)
                    dtoDetail.DateOfBirth = (DateTimeOffset)DateOfBirth;
                dtoDetail.TIN = TIN;
                dtoDetail.Gender = MaleOrFemaleBinaryOptionModel.SelectedKey;

                // BasicInfo is filled from the detail just updated, so the two records carry
                // identical values when the profile is sent.
                var dtoBasicInfo = TravellerInformationModel.MoveProfile.BasicInfo;
                dtoBasicInfo.FirstName = dtoDetail.FirstName;
                dtoBasicInfo.MiddleName = dtoDetail.MiddleName;
                dtoBasicInfo.LastName = dtoDetail.LastName;
                dtoBasicInfo.DateOfBirth = dtoDetail.DateOfBirth;
                dtoBasicInfo.TIN = dtoDetail.TIN;
                dtoBasicInfo.Gender = dtoDetail.Gender;

                Services.DTO.MoveProfile.MoveProfile dtoToSave = TravellerInformationModel.MoveProfile;
                BeforeSave(dtoToSave);
                await LaunchServAction(() => _moveProfileService.UpdateMoveProfile(AppSettings.CurrentMove.MoveId, dtoToSave));
                // On failure the screen stays open. The finally block still clears IsBusy, and
                // UpdateSuccess is not raised.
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
        /// Keeps only the renter or the homeowner block, following IsRenter, and drops
        /// sold-property data unless the renter flag says a property was owned and sold. It also
        /// removes the spouse when the marital status id is "SINGLE".
        /// </summary>
        void BeforeSave(Services.DTO.MoveProfile.MoveProfile dto)
        {
            var move = dto.MoveDetails;

            if (move.IsRenter)
                move.HomeOwnerInfo = null;
            else
                move.RenterInfo = null;

            if (move.RenterInfo != null && !move.RenterInfo.DidOwnPropertyAndSellIn12Months)
                move.RenterInfo.SoldProperty = null;


            if (dto.FamilyDetails.MaritalStatusId == "SINGLE")
                dto.FamilyDetails.Spouse = null;
        }
    }
}
