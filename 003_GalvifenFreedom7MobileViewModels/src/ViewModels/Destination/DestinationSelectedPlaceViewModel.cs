/*
 * Holds the display data for one place passed in through Prepare. The name, address, phone number
 * and website are copied into bindable properties and then packed into a fixed array of text/image
 * pairs for a list view. Prepare assigns the four properties first. InitializeItems reads those
 * properties, so it must run after the assignments. The dismiss command closes this view model
 * through the navigator.
 */
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Settings;
using MvvmCross.Commands;
using MvvmCross.Navigation;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Destination
{
    public class DestinationSelectedPlaceViewModel : BaseViewModel<PlaceWrapper>
    {
        private string _selectedPlaceName;
        private string _selectedPlaceAddress;
        private string _selectedPlacePhoneNumber;
        private string _selectedPlaceWebSite;

        /// <summary>
        /// Read-only text/image pair that the view binds to. Its only implementation is the private
        /// Item class, so outside code can read entries but not build them.
        /// </summary>
        public interface IItem
        {
            string Text { get; }

            string Image { get; }
        }

        private IItem[] _items;
        public IItem[] Items
        {
            get
            {
                return _items;
            }

            set
            {
                _items = value;
                RaisePropertyChanged(() => Items);
            }
        }

        public string SelectedPlaceName
        {
            get
            {
                return _selectedPlaceName;
            }

            set
            {
                _selectedPlaceName = value;
                RaisePropertyChanged(() => SelectedPlaceName);
            }
        }

        public string SelectedPlaceAddress
        {
            get
            {
                return _selectedPlaceAddress;
            }

            set
            {
                _selectedPlaceAddress = value;
                RaisePropertyChanged(() => SelectedPlaceAddress);
            }
        }

        public string SelectedPlacePhoneNumber
        {
            get
            {
                return _selectedPlacePhoneNumber;
            }

            set
            {
                _selectedPlacePhoneNumber = value;
                RaisePropertyChanged(() => SelectedPlacePhoneNumber);
            }
        }

        public string SelectedPlaceWebsite
        {
            get
            {
                return _selectedPlaceWebSite;
            }
            set
            {
                _selectedPlaceWebSite = value;
                RaisePropertyChanged(() => SelectedPlaceWebsite);
            }
        }

        /// <summary>
        /// This is expression-bodied, so each read of DissmissViewCommand builds a new command that
        /// closes this view model.
        /// </summary>
        private IMvxAsyncCommand _dismissViewCommand => new MvxAsyncCommand(() => Navigator.Close(this));
        public IMvxAsyncCommand DissmissViewCommand => _dismissViewCommand;

        public DestinationSelectedPlaceViewModel()
        { }

        /// <summary>
        /// Values are copied straight from the wrapper, and null fields pass through as null text.
        /// InitializeItems must come last because it reads the properties set just above.
        /// </summary>
        public override void Prepare(PlaceWrapper place)
        {
            SelectedPlaceName = place.Name;
            SelectedPlaceAddress = place.Address;
            SelectedPlacePhoneNumber = place.PhoneNumber;
            SelectedPlaceWebsite = place.WebSite;

            InitializeItems();
        }

        /// <summary>
        /// Entries come in a fixed order: address, phone, an entry with empty text and image, then
        /// website. The image strings are keys that the view uses.
        /// </summary>
        private void InitializeItems()
        {
            _items = new IItem[] {
                new Item(SelectedPlaceAddress, "address"),
                new Item(SelectedPlacePhoneNumber, "phone"),
                new Item("", ""),
                new Item(SelectedPlaceWebsite, "site") };
        }

        private class Item : IItem
        {
            private string _text;
            private string _image;

            public string Text => _text;

            public string Image => _image;

            public Item(string text, string image)
            {
                this._text = text;
                this._image = image;
            }
        }
    }
}
