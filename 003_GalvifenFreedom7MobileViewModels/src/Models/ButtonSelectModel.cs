/*
 * A selectable button item that carries a typed payload in Data together with a title, a subtitle
 * and a selected flag. ClickCommand, built in the constructor, raises Clicked with the model
 * itself as the event argument. Whoever listens decides what selection means, because nothing here
 * sets IsSelected.
 */
using System;
using MvvmCross.Commands;
using MvvmCross.ViewModels;

namespace Galvifen.Freedom7.Mobile.ViewModels.Models
{
    public class ButtonSelectModel<T> : MvxNotifyPropertyChanged
    {
        private string _title;
        private string _subtitle;
        private bool _isSelected;

        /// <summary>
        /// Plain auto-property with no change notification, so replacing Data does not refresh
        /// bindings.
        /// </summary>
        public T Data { get; set; }

        /// <summary>
        /// The event argument is the clicked model itself. Handlers should read it from the
        /// argument, because the sender is passed as null.
        /// </summary>
        public event EventHandler<ButtonSelectModel<T>> Clicked;

        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                if (value != _title)
                {
                    _title = value;
                    RaisePropertyChanged(() => Title);
                }
            }
        }

        public string SubTitle
        {
            get
            {
                return _subtitle;
            }
            set
            {
                if (value != _subtitle)
                {
                    _subtitle = value;
                    RaisePropertyChanged(() => SubTitle);
                }
            }
        }

        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                if (value != _isSelected)
                {
                    _isSelected = value;
                    RaisePropertyChanged(() => IsSelected);
                }
            }
        }

        public IMvxCommand ClickCommand
        {
            get; set;
        }

        public ButtonSelectModel()
        {
            ClickCommand = new MvxCommand(OnClick);
        }

        private void OnClick()
        {
            // The sender is null and the model travels as the argument. With no subscribers the
            // click does nothing.
            Clicked?.Invoke(null, this);
        }
    }
}
