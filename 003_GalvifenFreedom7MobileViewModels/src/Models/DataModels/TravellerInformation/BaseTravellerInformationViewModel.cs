/*
 * Holds the editable name, date-of-birth and TIN fields of one traveller for a view, with concrete
 * subclasses filling in load and confirm behaviour. Prepare copies an existing traveller's details
 * into the properties, or marks the screen as adding a new dependent when no details are supplied.
 * Setting FirstName, LastName or DateOfBirth runs ValidateTraveller, which writes that field's
 * error text, and each error setter turns its text into a matching IsValid flag. OK and Cancel
 * both close the view through the navigator, and subclasses can override OnOk and OnLoad.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross;
using MvvmCross.Commands;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using MvvmValidation;

namespace Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.TravellerInformation
{
    public abstract class BaseTravellerInformationViewModel : BaseViewModel<BaseTravellerInformationModel>
    {
        /// <summary>
        /// Expression-bodied, so the service is resolved from the MvvmCross container on every
        /// access rather than cached.
        /// </summary>
        private IDialogService _dialogService => Mvx.IoCProvider.Resolve<IDialogService>();

        protected IMoveProfileService _moveProfileService => Mvx.IoCProvider.Resolve<IMoveProfileService>();

        /// <summary>
        /// Set only by Prepare, when the incoming model has no TravellersDetail.
        /// </summary>
        public bool IsAddingNewDependent { get; set; }

        public BaseTravellerInformationModel TravellerInformationModel { get; set; }

        private string _title;
        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        private string _firstName;
        public string FirstName
        {
            get => _firstName;
            set
            {
                SetProperty(ref _firstName, value);
                ValidateTraveller(nameof(FirstName));
            }
        }

        private string _firstNameError;
        public string FirstNameError
        {
            get => _firstNameError;
            set
            {
                SetProperty(ref _firstNameError, value);
                // A null or empty error means valid, so clearing the error text also turns the
                // flag back on.
                FirstNameIsValid = string.IsNullOrEmpty(value);
            }
        }

        /// <summary>
        /// Starts true so no error shows before any validation has run.
        /// </summary>
        private bool _firstNameIsValid = true;
        public bool FirstNameIsValid
        {
            get => _firstNameIsValid;
            set => SetProperty(ref _firstNameIsValid, value);
        }
        
        private string _middleName;
        public string MiddleName
        {
            get => _middleName;
            set => SetProperty(ref _middleName, value);
        }
            
        private string _lastName;
        public string LastName
        {
            get => _lastName;
            set
            {
                SetProperty(ref _lastName, value);
                ValidateTraveller(nameof(LastName));
            }
        }
        
        private bool _lastNameIsValid = true;
        public bool LastNameIsValid
        {
            get => _lastNameIsValid;
            set => SetProperty(ref _lastNameIsValid, value);
        }
        
        private string _lastNameError;
        public string LastNameError
        {
            get => _lastNameError;
            set
            {
                SetProperty(ref _lastNameError, value);
                LastNameIsValid = string.IsNullOrEmpty(value);
            }
        }
        
        private bool _dobIsValid = true;
        public bool DobIsValid
        {
            get => _dobIsValid;
            set => SetProperty(ref _dobIsValid, value);
        }
        
        private string _dobError;
        public string DobError
        {
            get => _dobError;
            set
            {
                SetProperty(ref _dobError, value);
                DobIsValid = string.IsNullOrEmpty(value);
            }
        }

        private string _tin;
        public string TIN
        {
            get => _tin;
            set => SetProperty(ref _tin, value);
        }

        private string _okButtonTitle;
        public string OkButtonTitle
        {
            get => _okButtonTitle;
            set => SetProperty(ref _okButtonTitle, value);
        }

        private string _cancelButtonTitle;
        public string CancelButtonTitle
        {
            get => _cancelButtonTitle;
            set => SetProperty(ref _cancelButtonTitle, value);
        }

        private DateTimeOffset? _dateOfBirth;
        public DateTimeOffset? DateOfBirth
        {
            get => _dateOfBirth;
            // Every assignment runs validation, including the picker callbacks and Prepare.
            set
            {
                SetProperty(ref _dateOfBirth, value);
                ValidateTraveller(nameof(DateOfBirth));
            }
        }

        private IMvxCommand _setDateOfBirthCommand;
        /// <summary>
        /// Created on first access and reused afterwards.
        /// </summary>
        public IMvxCommand SetDateOfBirthCommand => _setDateOfBirthCommand ??= new MvxCommand(() =>
        {
            // Passes the current DateOfBirth, null and DateTimeOffset.Now. A chosen date is
            // stored, and the second callback clears the date to null. Both paths go through the
            // DateOfBirth setter and so revalidate.
            _dialogService.ShowDatePicker(DateOfBirth, null, DateTimeOffset.Now,
                date =>
                {
                    DateOfBirth = date;
                },
                () =>
                {
                    DateOfBirth = null;
                });
        });

        private IMvxAsyncCommand _okCommand;
        public IMvxAsyncCommand OkCommand => _okCommand ??= new MvxAsyncCommand(OnOk);

        private IMvxAsyncCommand _cancelCommand;
        public IMvxAsyncCommand CancelCommand => _cancelCommand ??= new MvxAsyncCommand(OnCancel);

        public IMvxAsyncCommand LoadCommand { get; private set; }

        public IMvxCommand TINInfoClickCommand { get; private set; }

        public BaseTravellerInformationViewModel() : base()
        {
            OkButtonTitle = TextSource.GetText("PJDLHSNBTSGTPYMM");

            CancelButtonTitle = TextSource.GetText("TRIP_CANCELBTN");
            
            LoadCommand = new MvxAsyncCommand(OnLoad);
            
            TINInfoClickCommand = new MvxCommand(OnTINInfoClick);
        }

        public override void ViewCreated()
        {
            base.ViewCreated();

            // Runs OnLoad once the view exists, so a subclass's load work starts after Prepare has
            // filled the fields.
            LoadCommand?.Execute();
        }

        protected virtual async Task OnLoad()
        {
            //For virtual, to be override by child
        }

        /// <summary>
        /// Assumes parameter is not null, because TravellersDetail is read from it without a check.
        /// </summary>
        public override void Prepare(BaseTravellerInformationModel parameter)
        {           
            TravellerInformationModel = parameter;

            if (TravellerInformationModel.TravellersDetail != null)
            {
                // Each of these setters revalidates. Setting FirstName first can fail overall
                // validation while LastName is still empty, but only FirstNameError is written at
                // that step.
                FirstName = TravellerInformationModel.TravellersDetail.FirstName;
                LastName = TravellerInformationModel.TravellersDetail.LastName;
                MiddleName = TravellerInformationModel.TravellersDetail.MiddleName;
                TIN = TravellerInformationModel.TravellersDetail.TIN;
                DateOfBirth = TravellerInformationModel.TravellersDetail.DateOfBirth;
            }
            else
            {
                IsAddingNewDependent = true;
            }
        }

        protected virtual async Task OnOk()
        {
            await Navigator.Close(this);
        }

        private async Task OnCancel()
        {
            await Navigator.Close(this);
        }

        private void OnTINInfoClick()
        {
            _dialogService.ShowInformationDialog(TextSource.GetText("_MOBILE_TINLABEL"), TextSource.GetText("CLIENTUSER_OKBTN"));
        }

        /// <summary>
        /// FirstName and LastName share one required-message key. DateOfBirth uses its own.
        /// </summary>
        public override void AddValidationRules()
        {
            base.AddValidationRules();
            
            Validator.AddRequiredRule(() =>FirstName, TextSource.GetText("APPRAISED_VALUE_REQUIRED"));
            
            Validator.AddRequiredRule(() =>LastName, TextSource.GetText("APPRAISED_VALUE_REQUIRED"));

            Validator.AddRequiredRule(() => DateOfBirth, TextSource.GetText("FMPNJYTKJHQYALIY"));
        }
        
        /// <summary>
        /// An empty propertyName refreshes all three error texts, while a field name refreshes only
        /// that field. The assignment inside the if stores the overall result in IsValid before
        /// branching on it.
        /// </summary>
        public virtual void ValidateTraveller(string propertyName = "")
        {
            if (IsValid = Validate())
            {
                // A fully valid form wipes every error at once, because the per-field lookups
                // below run only when validation fails.
                ClearErrors();
                return;
            }
          
            // Each error is the value of the first ValidationErrors entry whose key matches the
            // field name. The keys are compared as literal strings, so they must equal the
            // property names.
            if (string.IsNullOrEmpty(propertyName) || propertyName.Equals("FirstName"))
                FirstNameError = ValidationErrors.FirstOrDefault(x => x.Key.Equals("FirstName")).Value;
            
            if (string.IsNullOrEmpty(propertyName) || propertyName.Equals("LastName"))
                LastNameError = ValidationErrors.FirstOrDefault(x => x.Key.Equals("LastName")).Value;
            
            if (string.IsNullOrEmpty(propertyName) || propertyName.Equals("DateOfBirth"))
              DobError = ValidationErrors.FirstOrDefault(x => x.Key.Equals("DateOfBirth")).Value;
        }

        public void UpdateCallback()
        {
            // Does nothing if either the model or its callback is null.
            TravellerInformationModel?.UpdatedCallback?.Invoke();
        }

        protected virtual void ClearErrors()
        {
            // Each setter also resets its IsValid flag to true, because the text is now empty.
            LastNameError = DobError = FirstNameError = string.Empty;
        }
    }
}
