/*
 * Models a two-way choice for binding: two option texts, two keys, a selection flag for each
 * option, and a selected key. Setting SelectedKey picks a side by comparing it with FirstKey and
 * then runs that side's command, which flips both flags so that exactly one is true. A view can
 * also run the two commands directly. Those commands write the selected-key field without raising
 * a change notification for SelectedKey.
 */
using System;
using MvvmCross.Commands;
using MvvmCross.ViewModels;

namespace Galvifen.Freedom7.Mobile.ViewModels.Models
{
    public class BinaryOptionModel : MvxNotifyPropertyChanged
    {
        private bool _isFirstOptionSelected;
        private bool _isSecondOptionSelected;
        private string _firstOptionText;
        private string _secondOptionText;
        private string _firstKey;
        private string _secondKey;
        /// <summary>
        /// Backing field for SelectedKey. The option commands also write it directly, which
        /// bypasses the setter, so no notification is raised and no command runs again.
        /// </summary>
        private string _selectedKey;

        public bool IsFirstOptionSelected
        {
            get
            {
                return _isFirstOptionSelected;
            }
            set
            {
                if (value != _isFirstOptionSelected)
                {
                    _isFirstOptionSelected = value;
                    RaisePropertyChanged(() => IsFirstOptionSelected);
                }
            }
        }

        public bool IsSecondOptionSelected
        {
            get
            {
                return _isSecondOptionSelected;
            }
            set
            {
                if (value != _isSecondOptionSelected)
                {
                    _isSecondOptionSelected = value;
                    RaisePropertyChanged(() => IsSecondOptionSelected);
                }
            }
        }

        public string FirstOptionText
        {
            get
            {
                return _firstOptionText;
            }
            set
            {
                if (value != _firstOptionText)
                {
                    _firstOptionText = value;
                    RaisePropertyChanged(() => FirstOptionText);
                }
            }
        }

        public string SecondOptionText
        {
            get
            {
                return _secondOptionText;
            }
            set
            {
                if (value != _secondOptionText)
                {
                    _secondOptionText = value;
                    RaisePropertyChanged(() => SecondOptionText);
                }
            }
        }

        public string FirstKey
        {
            get
            {
                return _firstKey;
            }
            set
            {
                if (value != _firstKey)
                {
                    _firstKey = value;
                    RaisePropertyChanged(() => FirstKey);
                }
            }
        }

        public string SecondKey
        {
            get
            {
                return _secondKey;
            }
            set
            {
                if (value != _secondKey)
                {
                    _secondKey = value;
                    RaisePropertyChanged(() => SecondKey);
                }
            }
        }

        public string SelectedKey
        {
            get
            {
                return _selectedKey;
            }
            set
            {
                if (value != _selectedKey)
                {
                    _selectedKey = value;
                    RaisePropertyChanged(() => SelectedKey);
                    // Matching uses the current culture and ignores case. Any value that fails to
                    // match, including null, a null FirstKey, or an unknown key, falls through to
                    // the second option. Example: with FirstKey "Yes", setting "yes" selects the
                    // first option, while setting "Maybe" selects the second and the stored key
                    // becomes SecondKey.
                    if (FirstKey?.Equals(value, StringComparison.CurrentCultureIgnoreCase) ?? false)
                    {
                        // The null-conditional call skips the selection entirely if the command
                        // has been set to null. A replacement command assigned from outside runs
                        // instead of the built-in handler.
                        FirstOptionSelectedCommand?.Execute();
                    }
                    else
                    {
                        SecondOptionSelectedCommand?.Execute();
                    }
                }
            }
        }

        /// <summary>
        /// Settable, so a caller can swap in its own command. SelectedKey then executes that
        /// replacement instead of OnFirstOptionSelected.
        /// </summary>
        public IMvxCommand FirstOptionSelectedCommand
        {
            get; set;
        }

        public IMvxCommand SecondOptionSelectedCommand
        {
            get; set;
        }

        /// <summary>
        /// The two commands are created here, so a new instance reacts to SelectedKey as soon as it
        /// is constructed.
        /// </summary>
        public BinaryOptionModel()
        {
            FirstOptionSelectedCommand = new MvxCommand(OnFirstOptionSelected);
            SecondOptionSelectedCommand = new MvxCommand(OnSecondOptionSelected);
        }

        /// <summary>
        /// Clears the other flag so the two IsSelected properties never both read true after a
        /// selection.
        /// </summary>
        private void OnFirstOptionSelected()
        {
            IsFirstOptionSelected = true;
            IsSecondOptionSelected = false;
            // Stores FirstKey in its own casing. A key set as "yes" is therefore read back as
            // "Yes" when FirstKey is "Yes".
            _selectedKey = FirstKey;
        }

        private void OnSecondOptionSelected()
        {
            IsFirstOptionSelected = false;
            IsSecondOptionSelected = true;
            // Same as the first option: the field is written directly, so bindings on SelectedKey
            // are not told about this change.
            _selectedKey = SecondKey;
        }

    }
}
