/*
 * Loads hospitals near the current move's destination and exposes them as PlaceWrapper items
 * through the shared category base. After base initialization, the service is queried with
 * country, province and city, and each result is mapped into a wrapper. A tap only records the
 * place id on the base class.
 */
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Messages;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Destination
{
    public class HospitalListViewModel : PlacesByCategoryViewModel
    {
        public HospitalListViewModel(IPlacesService placesService) : base(placesService)
        { }

        public string Title
        {
            get
            {
                return TextSource.GetText("DESTINATION_HOSPITALS");
            }
        }

        /// <summary>
        /// Base initialization runs first, so CurrentMove is available for the destination. A null
        /// result leaves Places as it was.
        /// </summary>
        public override async Task Initialize()
        {
            await base.Initialize();
            var results = await _placesService.GetHospitals(CurrentMove.DestinationCountry, CurrentMove.DestinationProvince, CurrentMove.DestinationCity);
            if (results != null)
            {
                // Address prefers Formatted_Address and falls back to Vicinity. Types are joined
                // with " · " and underscores become spaces, so ["hospital", "health_care"] gives
                // "hospital · health care". A new collection replaces Places on each successful
                // load.
                Places = new ObservableCollection<PlaceWrapper>(results.Select(s => new PlaceWrapper()
                {
                    Geometry = s.Geometry,
                    Name = s.Name,
                    PhoneNumber = s.PhoneNumber,
                    Place_Id = s.Place_Id,
                    Rating = s.Rating,
                    WebSite = s.WebSite,
                    Address = s.Formatted_Address ?? s.Vicinity,
                    Types = s.Types != null ? s.Types.Aggregate("", (a, b) => ((string.IsNullOrEmpty(a) ? "" : a + " · ") + b.Replace('_', ' '))) : null
                }));
            }
        }

        /// <summary>
        /// A new command is built on each read. It only stores the tapped item's Place_Id in
        /// PlaceId and fetches nothing itself.
        /// </summary>
        public IMvxCommand<PlaceWrapper> ItemClickCommand
        {
            get
            {
                return new MvxCommand<PlaceWrapper>((item) =>
                {
                    PlaceId = item.Place_Id;
                });
            }
        }
    }
}
