/*
 * Lists restaurants around the current move's destination. Initialize awaits the base so
 * CurrentMove is read from settings, asks the places service for restaurants by destination
 * country, province and city, and turns the results into wrappers sorted by name. A row tap copies
 * the place id into PlaceId, and the dismiss command closes the view.
 */
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Google_API;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Destination
{
    public class RestaurantListViewModel : PlacesByCategoryViewModel
    {

        public string Title => TextSource.GetText("DESTINATION_RESTAURANTS");

        public RestaurantListViewModel(IPlacesService placesService) : base(placesService)
        {
        }

        public override async Task Initialize()
        {
            await base.Initialize();
            var list = new List<GooglePlace>();
            // CurrentMove must be set by now, or this line throws; ConfigureAwait(true) resumes on
            // the captured context before Places is assigned.
            list = await _placesService.GetRestaurants(this.CurrentMove.DestinationCountry, this.CurrentMove.DestinationProvince, this.CurrentMove.DestinationCity).ConfigureAwait(true);

            // A null or empty result leaves Places as it was, which is null on a first load.
            if (list != null && list.Count > 0)
            {
                // Address falls back to Vicinity when there is no formatted address; the empty
                // seed keeps a leading separator off Types, so ["restaurant","meal_takeaway"]
                // gives "restaurant · meal takeaway", and null Types stays null. The list is
                // ordered by Name with the default string comparer.
                Places = new ObservableCollection<PlaceWrapper>(
                    System.Linq.Enumerable.OrderBy(
                        System.Linq.Enumerable.Select(list, s => new PlaceWrapper
                        {
                            Geometry = s.Geometry,
                            Name = s.Name,
                            PhoneNumber = s.PhoneNumber,
                            Place_Id = s.Place_Id,
                            Rating = s.Rating,
                            WebSite = s.WebSite,
                            Address = s.Formatted_Address ?? s.Vicinity,
                            Types = s.Types?.Aggregate("", (a, b) => (string.IsNullOrEmpty(a) ? "" : (a + " · "))  + b.Replace('_', ' ')),
                            PlacesByCategoryViewModel = this
                        }),
                        i => i.Name
                    )
                );
            }
        }


        /// <summary>
        /// Each read returns a new command; a null item throws, and an empty id is stored without
        /// notifying.
        /// </summary>
        public IMvxCommand<PlaceWrapper> ItemClickCommand
        {
            get
            {
                return new MvxCommand<PlaceWrapper>((item) =>
                {
                    this.PlaceId = item.Place_Id;                   
                });
            }
        }

        /// <summary>
        /// Closes this view model, like the base dismiss command, and is exposed under a second
        /// name.
        /// </summary>
        private IMvxAsyncCommand _dissmissViewCommand => new MvxAsyncCommand(() => Navigator.Close(this));

        public IMvxAsyncCommand DissmissCommand
        {
            get
            {
                return _dissmissViewCommand;
            }
        }
    }
}
