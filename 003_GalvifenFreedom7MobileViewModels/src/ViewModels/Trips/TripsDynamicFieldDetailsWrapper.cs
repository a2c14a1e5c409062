/*
 * Extends the dynamic field wrapper for trip forms whose field refers to a person. The field's
 * AdditionalInfo becomes a PersonDataType, which picks the label and the page PersonInfoCommand
 * opens. The command acts only when the field value parses to true; it then runs the
 * beforeNavigate callback and opens the person page for member or spouse, or else a dependants
 * page, read-only or editable according to ReadOnly. The wrapper also carries selected dependant
 * ids and paddings.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.DTO.Dictionary;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Dynamic;
using Galvifen.Freedom7.Mobile.Services.DTO.Trips;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Expenses;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Localization;
using MvvmCross.Navigation;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Trips
{
    public class TripsDynamicFieldDetailsWrapper : DynamicFieldDetailsWrapper
    {
        PersonDataType personDataType;
        Action _beforeNavigate;
        public TripsDynamicFieldDetailsWrapper(
            DynamicFieldInfo dynamicFieldInfo,
            DynamicFieldValueWrapper dynamicFieldValue,
            BaseViewModel viewModel = null,
            IEnumerable<DictionaryItem> dropDownValues = null,
            Func<Task> onDropDownChanged = null,
            Func<Task> onSetDate = null,
            List<int> selectedDependants = null,
            bool readOnly = true,
            Action beforeNavigate = null,
            int leftPadding = 0,
            int rightPadding = 0
        ) : base(dynamicFieldInfo, dynamicFieldValue, viewModel, dropDownValues, onDropDownChanged, onSetDate)

        {
            SelectedDependants = selectedDependants;
            ReadOnly = readOnly;
            // Convert.ToInt32 gives the enum's numeric value; a number outside the enum still
            // casts, and PersonInformation then falls back to the member title.
            personDataType = (PersonDataType)Convert.ToInt32(DynamicFieldInfo.TypeInfo.AdditionalInfo);
            _beforeNavigate = beforeNavigate;
            LeftPadding = leftPadding;
            RightPadding = rightPadding;
        }

        public bool ReadOnly { get; set; }

        public List<int> SelectedDependants { get; set; }

        public string PersonInformation
        {
            get
            {
                switch (personDataType)
                {
                    case PersonDataType.Member:
                        return TextSource.GetText("PRA_MEMINFOPAGE");

                    case PersonDataType.Dependents:
                        return TextSource.GetText("MOBILE_TRIPSDEPENDANTSINFORMATION");

                    case PersonDataType.Spouse:
                        return TextSource.GetText("PRA_SPOUSEINFOPAGE");
                }
                return TextSource.GetText("PRA_MEMINFOPAGE");
            }
        }



        IMvxAsyncCommand _personInfoCommand;
        public IMvxAsyncCommand PersonInfoCommand =>
            _personInfoCommand ?? (_personInfoCommand = new MvxAsyncCommand(async () =>
            {
                // Null or empty values and "false" return at once; bool.Parse ignores case, so
                // "True" passes, and text such as "yes" throws FormatException.
                if (string.IsNullOrEmpty(DynamicFieldValue.FieldValue) || !bool.Parse(DynamicFieldValue.FieldValue))
                {
                    return;
                }

                var navigationService = Mvx.IoCProvider.Resolve<IMvxNavigationService>();

                // The callback runs after the value check and before any navigation.
                _beforeNavigate?.Invoke();

                // TripPersonViewModel loads data only for these two types.
                if (personDataType == PersonDataType.Member || personDataType == PersonDataType.Spouse)
                {
                    await navigationService.Navigate<TripPersonViewModel, TripPersonParameter>(
                        new TripPersonParameter
                        {
                            PersonDataType = personDataType
                        });
                }
                else if (ReadOnly)
                {
                    await navigationService.Navigate<TripDetailsDependantsInfoViewModel>();
                }
                else
                {
                    await navigationService.Navigate<TripEditDependantsViewModel>();
                }
            }));
    }
}
