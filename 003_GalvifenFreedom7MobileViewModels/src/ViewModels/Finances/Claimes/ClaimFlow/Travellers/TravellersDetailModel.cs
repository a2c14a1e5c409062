/*
 * Holds one traveller's details for binding. Properties backed by fields raise change
 * notifications through SetProperty. RelationshipToMemberId, DependantId, Type and Gender are
 * plain auto-properties and raise none.
 */
using MvvmCross.ViewModels;
using System;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Travellers
{
    public class TravellersDetailModel : MvxNotifyPropertyChanged
    {
        private string _firstName;
        private string _lastName;
        private string _middleName;
        private string _tin;
        /// <summary>
        /// Not nullable, so an unset date of birth is default(DateTimeOffset), not null.
        /// </summary>
        private DateTimeOffset _dateOfBirth;
        private bool _isRelocating;
        /// <summary>
        /// These two are nullable, so null stays distinct from an explicit false.
        /// </summary>
        private bool? _isServiceCouple;
        private bool? _isDisclosureInformation;

        public string FirstName
        {
            get { return _firstName; }
            // MvvmCross SetProperty raises PropertyChanged only when the new value differs from
            // the stored one.
            set { SetProperty(ref _firstName, value); }
        }
        public string LastName
        {
            get { return _lastName; }
            set { SetProperty(ref _lastName, value); }
        }
        public string MiddleName
        {
            get { return _middleName; }
            set { SetProperty(ref _middleName, value); }
        }
        public string TIN
        {
            get { return _tin; }
            set { SetProperty(ref _tin, value); }
        }
        public string RelationshipToMemberId { get; set; }
        /// <summary>
        /// Nullable, so a traveller without an id keeps null rather than zero.
        /// </summary>
        public int? DependantId {get;set;}
        public int Type{ get; set; }
        public DateTimeOffset DateOfBirth
        {
            get { return _dateOfBirth; }
            set { SetProperty(ref _dateOfBirth, value); }
        }
        public string Gender { get; set; }
        public bool IsRelocating
        {
            get { return _isRelocating; }
            set { SetProperty(ref _isRelocating, value); }
        }
        public bool? IsServiceCouple
        {
            get => _isServiceCouple;
            set => SetProperty(ref _isServiceCouple, value);
        }
        public bool? IsDisclosureInformation
        {
            get => _isDisclosureInformation;
            set => SetProperty(ref _isDisclosureInformation, value);
        }
    }
}
