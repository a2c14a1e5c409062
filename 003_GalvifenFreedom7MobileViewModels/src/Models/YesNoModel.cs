/*
 * A two-way choice whose flags are kept opposite once one is set, with a command for each button
 * and events that report which flag was written. Both flags start false, so nothing is selected
 * until the first choice. Button titles are read once from localized text keys in the constructor.
 */
using System;
using System.Linq.Expressions;
using MvvmCross.Commands;
using MvvmCross.Localization;
using MvvmCross.ViewModels;

namespace Galvifen.Freedom7.Mobile.ViewModels.Models
{
    public class YesNoModel : MvxNotifyPropertyChanged
    {
        private bool _isYesSelected;
        private bool _isNoSelected;

        public IMvxLanguageBinder TextSource
        {
            get
            {
                // A new binder is made on each read.
                return new MvxLanguageBinder(null, null);
            }
        }

        public bool IsYesSelected
        {
            get
            {
                return _isYesSelected;
            }
            set
            {
                // Writing one flag sets the other to its opposite and raises only this flag's
                // event, with a null sender. For example, setting IsYesSelected to false from true
                // selects No but raises YesSelected, not NoSelected.
                if (value != _isYesSelected)
                {
                    _isYesSelected = value;
                    _isNoSelected = !_isYesSelected;

                    // The event fires before the property notifications, so handlers that read the
                    // flags already see the new values.
                    YesSelected?.Invoke(null, EventArgs.Empty);

                    RaisePropertyChanged(() => IsYesSelected);
                    RaisePropertyChanged(() => IsNoSelected);
                }
            }
        }

        public bool IsNoSelected
        {
            get
            {
                return _isNoSelected;
            }
            set
            {
                if (value != _isNoSelected)
                {
                    _isNoSelected = value;
                    _isYesSelected = !_isNoSelected;

                    NoSelected?.Invoke(null, EventArgs.Empty);

                    RaisePropertyChanged(() => IsNoSelected);
                    RaisePropertyChanged(() => IsYesSelected);
                }
            }
        }

        public IMvxCommand YesSelectedCommand { get; set; }
        public IMvxCommand NoSelectedCommand { get; set; }

        public event EventHandler YesSelected;
        public event EventHandler NoSelected;

        private string _yesTitle;
        public string YesTitle
        {
            get
            {
                return _yesTitle;
            }
            set
            {
                SetProperty(ref _yesTitle, value);
            }
        }

        private string _noTitle;
        public string NoTitle
        {
            get
            {
                return _noTitle;
            }
            set
            {
                SetProperty(ref _noTitle, value);
            }
        }
        public YesNoModel()
        {
            YesTitle = TextSource.GetText("KC_YESBTN");
            NoTitle = TextSource.GetText("KC_NOBTN");

            YesSelectedCommand = new MvxCommand(OnYesSelected);
            NoSelectedCommand = new MvxCommand(OnNoSelected);
        }

        void OnYesSelected()
        {
            // The first write already clears the other flag, so the second write changes nothing.
            // A tap therefore raises at most YesSelected.
            IsYesSelected = true;
            IsNoSelected = false;
        }

        void OnNoSelected()
        {
            // Mirror of OnYesSelected: a tap raises at most NoSelected.
            IsNoSelected = true;
            IsYesSelected = false;
        }
    }
}
