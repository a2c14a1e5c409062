/*
 * Wraps one trip person record as a selectable list item, with its text built from a lazily
 * created language binder. Setting Selected raises a property change so bound views refresh, and
 * ItemClick flips that flag. The label properties and DateOfBirth are computed on every read, so
 * they follow the current Dependant.
 */
using Galvifen.Freedom7.Mobile.Services.DTO.Trips;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross.Commands;
using MvvmCross.Localization;
using MvvmCross.ViewModels;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Trips
{
    public class TripEditDependantWrapper : MvxNotifyPropertyChanged, ISelectedListItem
    {
        public TripEditDependantWrapper(TripPersonDataModel dependant)
        {
            Dependant = dependant;
        }

        private bool _selected;
        public bool Selected
        {
            get { return _selected; }
            set
            {
                _selected = value;
                RaisePropertyChanged(() => Selected);
            }
        }

        public TripPersonDataModel Dependant { get; set; }

        private IMvxLanguageBinder _textSource;
        /// <summary>
        /// The binder is created on first read with both arguments null and is then reused for
        /// every label lookup.
        /// </summary>
        public IMvxLanguageBinder TextSource => _textSource ?? (_textSource = new MvxLanguageBinder(null, null));

        private IMvxCommand _itemClick;
        public IMvxCommand ItemClick
        {
            get
            {
                return _itemClick ?? (_itemClick = new MvxCommand(() =>
                {
                    // Toggling goes through the Selected setter, so each click also raises the
                    // change notification.
                    Selected = !Selected;
                }));
            }
        }

        public string GENDERLABEL => $"{TextSource.GetText("_MOBILE_GENDERLABEL")}: ";
        public string DATEOFBIRTHLABEL => $"{TextSource.GetText("_MOBILE_DATEOFBIRTHLABEL")}: ";
        public string TINLABEL => $"{TextSource.GetText("_MOBILE_TINLABEL")}: ";

        /// <summary>
        /// A missing date still yields the localized prefix followed by ": " and an empty date,
        /// while a set date is formatted as day, full month name, comma and year, such as "05
        /// March, 1990".
        /// </summary>
        public string DateOfBirth => $"{TextSource.GetText("_MOBILE_DATEOFBIRTH")}: {(Dependant.DateOfBirth.HasValue ? Dependant.DateOfBirth.Value.ToString("dd MMMM, yyyy") : string.Empty)}";
    }
}
