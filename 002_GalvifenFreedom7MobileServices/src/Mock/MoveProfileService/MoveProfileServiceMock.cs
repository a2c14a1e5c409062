/*
 * Returns a hard-coded move profile made of basic member info and family details with a spouse and
 * two dependants. The profile is built fresh on each call, and no field of it depends on the
 * moveId passed in. DateOfBirth values take the current time when they are built, so they differ
 * between calls. UpdateMoveProfile completes without reading or storing its arguments, so a
 * following GetMoveProfile returns the same data.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;

namespace Galvifen.Freedom7.Mobile.Services.Mock.MoveProfileService
{
    public class MoveProfileServiceMock : IMoveProfileService
    {
        public async Task<DTO.MoveProfile.MoveProfile> GetMoveProfile(int moveId)
        {
            // Task.FromResult wraps an already-built object, so this await completes immediately
            // with no delay.
            return await Task.FromResult(GetData(moveId));
        }

        public async Task UpdateMoveProfile(int moveId, DTO.MoveProfile.MoveProfile moveProfile)
        {
            // Awaits a task that is already complete, so the update returns at once and leaves
            // nothing behind.
            await Task.FromResult(0);
        }

        DTO.MoveProfile.MoveProfile GetData(int moveId)
        {
            // MoveTypeId "RE" is the code paired with the MoveType text "Release"; the three phone
            // numbers are distinct placeholders, so each can be told apart on screen.
            var basicInfo = new MoveProfileBasicInfo
            {
                FirstName = "John",
                MiddleName = "Daniel",
                LastName = "Smith",
                MoveNumber = "12345678",
                MoveType = "Release",
                MoveTypeId = "RE",
                DateOfBirth = DateTimeOffset.Now,
                YearsOfService = 11,
                HomePhone = "111111111",
                WorkPhone = "222222222",
                MobilePhone = "333333333",
                TIN = "13214564321",
                FirstMoveAfterEnrolment = false,
                LocatedInThirdLocation = true,
                Reservist = true
            };

            // Holds two dependants with the same relationship code "CARGIV": the first has
            // IsRelocating true and the second false, so both states appear in the data.
            var dependants = new List<Dependent>
            {
                new Dependent
                {
                    Person = new PersonData
                    {
                        FirstName = "Steven",
                        MiddleName = "George",
                        LastName = "Gerrard",
                        TIN = "12345",
                        Gender = "MALE",
                        DateOfBirth = DateTimeOffset.Now,
                        IsRelocating = true
                    },
                    RelationshipToMemberId = "CARGIV"
                },

                new Dependent
                {
                    Person = new PersonData
                    {
                        FirstName = "Danie",
                        MiddleName = "Andre",
                        LastName = "Sturridge",
                        TIN = "12345",
                        Gender = "FEMALE",
                        DateOfBirth = DateTimeOffset.Now,
                        IsRelocating = false
                    },
                    RelationshipToMemberId = "CARGIV"
                }
            };

            // HasDependents is true and agrees with the two-entry Dependents list above. The
            // spouse has IsRelocating false, and IsServiceCouple is paired with a
            // SpouseMoveNumber.
            var familyDetails = new MoveProfileFamilyDetails
            {
                Spouse = new PersonData
                {
                    FirstName = "Luis",
                    MiddleName = "Alberto",
                    LastName = "Suarez",
                    DateOfBirth = DateTimeOffset.Now,
                    IsRelocating = false,
                    Gender = "MALE",
                    TIN = "123154321",
                },
                MaritalStatusId = "MARRIED",
                Dependents = dependants,
                IsServiceCouple = true,
                SpouseMoveNumber = "123456789",
                HasDependents = true,
            };

            var miscellaneous = new MoveProfileMiscellaneous
            {

            };

            miscellaneous.LocationOfHGandE = new AddressInfo
            {
                Address = "address1",
                City = "city1",
                PostalCode = "code1",
                ProvinceOther = "province1",
                CountryId = "1"
            };

            miscellaneous.RelocatingPetsNumber = 2;
            miscellaneous.TypeOfPets = "Pets";
            miscellaneous.HasLocationOfHGandE = true;

            // A new MoveProfile is returned on each call, so changes a caller makes to it do not
            // carry into later calls.
            return new DTO.MoveProfile.MoveProfile { BasicInfo = basicInfo, FamilyDetails = familyDetails };
        }
    }
}
