/*
 * Wraps one traveller for display and selection in a list. Model supplies the name shown as
 * FullName and Title. ClickCommand flips IsSelectedInExpense, whose setter copies the value into
 * IsSelected. EditProfileCommand only raises the EditProfile event, for a subscriber to handle.
 */
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using MvvmCross.Commands;
using MvvmCross.Localization;
using MvvmCross.ViewModels;
using System;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Travellers
{
    public class DependentViewModel : MvxViewModel
    {
        /// <summary>
        /// Starts as a new YesNoModel, so it is not null before a value is assigned.
        /// </summary>
        private YesNoModel _wentOnHouseHuntingTrip = new YesNoModel();
        private Dependent _dependent;
        private TravellersDetailModel _model;
        private string _relationshipFormatted;
        private string _question;
        public bool _isSelected;
        public bool _isSelectedInExpense;

        public DependentViewModel()
        {
            EditProfileCommand = new MvxCommand(OnEditProfile);
            ClickCommand = new MvxCommand(OnDependantClicked);
        }

        private void OnDependantClicked()
        {
            IsSelectedInExpense = !IsSelectedInExpense;
        }

        public event EventHandler EditProfile;

        /// <summary>
        /// A new binder is built on every read, named after the runtime type.
        /// </summary>
        public IMvxLanguageBinder TextSource => new MvxLanguageBinder("", GetType().Name);

        public string Title => this.FullName;
        /// <summary>
        /// With Model null this yields a single space, since null strings concatenate as empty.
        /// </summary>
        public string FullName => this.Model?.FirstName + " " + this.Model?.LastName;
        public Dependent Dependent
        {
            get { return _dependent; }
            set { SetProperty(ref _dependent, value); }
        }
        public TravellersDetailModel Model
        {
            get { return _model; }
            set
            {
                SetProperty(ref _model, value);
                // FullName is computed from Model, so its change is raised by hand here.
                RaisePropertyChanged(() => FullName);
            }
        }

        public YesNoModel WentOnHouseHuntingTrip
        {
            get { return _wentOnHouseHuntingTrip; }
            set { SetProperty(ref _wentOnHouseHuntingTrip, value); }
        }

        public string RelationshipFormatted
        {
            get { return _relationshipFormatted; }
            set { SetProperty(ref _relationshipFormatted, value); }
        }

        public string Question
        {
            get { return _question; }
            set { SetProperty(ref _question, value); }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set { SetProperty(ref _isSelected, value); }
        }
        public bool IsSelectedInExpense
        {
            get { return _isSelectedInExpense; }
            set
            {
                // The link runs one way: setting IsSelected directly does not change
                // IsSelectedInExpense.
                SetProperty(ref _isSelectedInExpense, value);

                if (IsSelected != value)
                {
                    IsSelected = value;
                }
            }
        }


        public IMvxCommand EditProfileCommand { get; private set; }
        /// <summary>
        /// Unlike EditProfileCommand, this command has a public setter, so callers can replace the
        /// default toggle.
        /// </summary>
        public IMvxCommand ClickCommand { get; set; }

        public void OnEditProfile()
        {
            // Does nothing when no handler is attached.
            this.EditProfile?.Invoke(this, EventArgs.Empty);
        }
    }
}
