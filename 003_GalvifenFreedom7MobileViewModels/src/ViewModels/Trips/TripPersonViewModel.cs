/*
 * Shows the name, gender, date of birth and TIN of the move's member or spouse. Prepare stores the
 * parameter and picks the page title, Initialize awaits MonitorAppSettings, and the move-setting
 * init hook stores the current move and loads the persons through ITripService.GetMovePersons. The
 * person matching the requested type is kept, and RaiseAllPropertiesChanged makes the bindings
 * re-read Items, which builds one section of four label and value rows from that person.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.ViewModels;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveChooser;
using Galvifen.Freedom7.Mobile.Services.DTO.Trips;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Trips
{
    /// <summary>
    /// Carries which person's details to show. Only Member and Spouse load data.
    /// </summary>
    public class TripPersonParameter
    {
        public PersonDataType PersonDataType { get; set; }
    }

    public class TripPersonViewModel : BaseViewModel<TripPersonParameter>
    {
        TripPersonParameter _parameter;

        /// <summary>
        /// Prepare runs before Initialize and stores the parameter that RefreshData needs later.
        /// Any type other than Member gets the spouse title.
        /// </summary>
        public override void Prepare(TripPersonParameter parameter)
        {
            _parameter = parameter;
            if (parameter.PersonDataType == PersonDataType.Member)
            {
                Title = TextSource.GetText("PRA_MEMINFOPAGE");
            }
            else
            {
                Title = TextSource.GetText("PRA_SPOUSEINFOPAGE");
            }
        }

        public override async Task Initialize()
        {

            await MonitorAppSettings();
        }

        protected override async Task OnCurrentMoveSettingInit()
        {
            // RefreshData reads _currentMove.MoveId, so the move is stored before loading.
            _currentMove = AppSettings.CurrentMove;

            await RefreshData();

        }

        async Task RefreshData()
        {
            var service = Mvx.IoCProvider.Resolve<ITripService>();
            // Other types, such as Dependents, load nothing and raise no change, so the fields
            // stay null.
            if (_parameter.PersonDataType == PersonDataType.Member || _parameter.PersonDataType == PersonDataType.Spouse)
            {
                List<TripPersonDataModel> persons = await GetServData<int, List<TripPersonDataModel>>(service.GetMovePersons, _currentMove.MoveId);
                if (ServiceSucceeded && persons != null)
                {
                    // First throws InvalidOperationException when the list has no person of the
                    // requested type.
                    person = persons.First(s => s.Type == _parameter.PersonDataType);
                }
                // Raised whether or not the call succeeded, so the view always re-reads the
                // values.
                RaiseAllPropertiesChanged();
            }
        }

        /// <summary>
        /// The service call's result through LaunchServAction; default when it failed.
        /// </summary>
        private Task<TResult> GetServData<T1, TResult>(Func<T1, Task<TResult>> action, T1 arg)
        {
            return LaunchServAction(() => action(arg));
        }

        // is set after initialize
        MoveChooserItem _currentMove;

        string _title;

        public string Title
        {
            get => _title;
            set
            {
                _title = value;
                RaisePropertyChanged(() => Title);
            }
        }

        /// <summary>
        /// The properties below read from person, so they return null before a successful load.
        /// </summary>
        TripPersonDataModel person;
        public string Name => person?.Name;
        public string Gender => person?.Gender;
        public DateTimeOffset? DateOfBirth => person?.DateOfBirth;
        public string TIN => person?.TIN;



        /// <summary>
        /// Closes this view model through the navigator; created once and reused.
        /// </summary>
        IMvxCommand _backCommand;

        public IMvxCommand BackCommand
        {
            get
            {
                return _backCommand ?? (_backCommand = new MvxAsyncCommand(() =>
                {
                    return Navigator.Close(this);
                }));
            }
        }
        /// <summary>
        /// One row of the details table: Title is the localized label and Text the person's value;
        /// both are plain properties that raise no change.
        /// </summary>
        public class Item : MvxNotifyPropertyChanged
        {
            public string Title { get; set; }
            public string Text { get; set; }
        }

        /// <summary>
        /// Built anew on each read, so after RaiseAllPropertiesChanged it reflects the loaded
        /// person. A date of birth of 5 March 1980 shows as "05 March, 1980" in an English culture;
        /// a null date gives null text.
        /// </summary>
        public Item[][] Items
        {
            get
            {
                return new Item[][] {
                    new Item[]
                    {
                        new Item
                        {
                            Title = TextSource.GetText("_MOBILE_NAME"),
                            Text = Name
                        },
                        new Item
                        {
                            Title =  TextSource.GetText("_MOBILE_GENDER"),
                            Text = Gender
                        },
                        new Item
                        {
                            Title =  TextSource.GetText("_MOBILE_DATEOFBIRTH"),
                            Text = DateOfBirth?.ToString("dd MMMM, yyyy")
                        },
                        new Item
                        {
                            Title =  TextSource.GetText("_MOBILE_TIN"),
                            Text = TIN
                        }
                    }
                };
            }
        }
    }
}
