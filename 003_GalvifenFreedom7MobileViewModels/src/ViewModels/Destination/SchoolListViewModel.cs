/*
 * Lists schools around the current move's destination. Initialize awaits the base so CurrentMove
 * comes from settings, fetches schools for the destination country, province and city, and maps
 * them to wrappers ordered by name. Unlike the restaurant list, these wrappers carry no
 * back-reference to this view model.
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
using System.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Destination
{
    public class SchoolListViewModel : PlacesByCategoryViewModel
    {
        public string Title => TextSource.GetText("DESTINATION_SCHOOLS");

        public SchoolListViewModel(IPlacesService placesService) : base(placesService)
        {

        }

        public override async Task Initialize()
        {
            await base.Initialize();
            var list = new List<GooglePlace>();
            // CurrentMove must already be set, or this throws; ConfigureAwait(true) resumes on the
            // captured context.
            list = await _placesService.GetSchools(this.CurrentMove.DestinationCountry, this.CurrentMove.DestinationProvince, this.CurrentMove.DestinationCity).ConfigureAwait(true);

            // A null or empty result keeps the previous Places, null on a first load.
            if (list != null && list.Count > 0)
            {
                // Types ["primary_school","school"] becomes "primary school · school"; Address
                // uses Vicinity when Formatted_Address is null.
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
                            Types = s.Types?.Aggregate("", (a, b) => (string.IsNullOrEmpty(a) ? "" : (a + " · ")) + b.Replace('_', ' '))
                        }),
                        i => i.Name
                    )
                );
            }
        }

        /// <summary>
        /// A new command on each read; tapping stores the place id, which notifies only when
        /// non-empty.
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

    }
}
