using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using AndroidX.AppCompat.Widget;
using Galvifen.Freedom7.Mobile.Droid;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Destination;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Supplier;
using Google.Android.Material.Tabs;
using MvvmCross;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Suppliers;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Destination;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Menu;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Shared;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Supplier;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Supplier.SelectSupplier;
using Xunit;

namespace Freedom7.Tests
{
    /// <summary>
    /// Jobs 16 and 17: the move's suppliers, and the destination's places.
    /// </summary>
    public class JobsSuppliersDestinationTests
    {
        [Fact]
        public async Task SuppliersAreSearchedByAreaCreatedAndSelectedForTheMovesServices()
        {
            await AppSession.SignIn();
            var main = await AppUi.Open<SupplierMainViewModel, SupplierMainFragment>(MenuType.Suppliers);
            await main.SelectCommand.ExecuteAsync(main.Suppliers.Single(s => s.Location == SupplierLocation.Destination));
            var services = await AppUi.Shown<SupplierServicesViewModel, SupplierServicesFragment>();
            await AppUi.Until(() => services.Services?.Count > 0);
            services.Services.Single(s => s.Item.Type.ServiceTypeId == "LAW").AddSupplierCommand.Execute();
            var select = await AppUi.Shown<SelectSupplierViewModel, SelectSupplierFragment>();

            // The search area: the move's area by default, another one chosen from the search.
            select.SearchAreaCommand.Execute();
            var area = await AppUi.Shown<SearchAreaViewModel, SearchAreaFragment>();
            Assert.True((await AppUi.Settled(() => area.ServiceAreas)).Count > 1);
            AppUi.Search(Resource.Id.search_view, "ottawa", false);
            await AppUi.Until(() => area.ServiceAreas?.Count == 1);
            area.ItemClickCommand.Execute(area.ServiceAreas[0]);
            await AppUi.Shown<SelectSupplierViewModel, SelectSupplierFragment>();
            await AppUi.Until(() => select.ParticipatedSuppliers.SelectMany(g => g).Any(s => s.Item.Name == "Rideau Notaries"));
            select.ParticipatedSuppliers.SelectMany(g => g).Single().ShowSupplierDetailsCommand.Execute();
            var details = await AppUi.Shown<SupplierDetailsViewModel, SupplierDetailsFragment>();
            Assert.Equal("Lawyer or notary", details.Title);
            AndroidHost.PressBack();

            // The member's own supplier: the code's messages first, then created with the postal
            // code's city and selected.
            select.AddSupplierCommand.Execute();
            var create = await AppUi.Shown<CreateSupplierViewModel, CreateSupplierFragment>();
            AppUi.Tap(Resource.Id.action_save_supplier);
            Assert.Equal("SUPPLIER_COMPANYNAMEREQUIRED", create.ValidationErrors["CompanyName"]);
            await NewSupplier(create, "Moore Law");
            await AppUi.Shown<SelectSupplierViewModel, SelectSupplierFragment>();
            await AppUi.Until(() => select.MySuppliers.SelectMany(g => g).Any(s => s.IsSelected));
            AppUi.Tap(Resource.Id.action_save_supplier);
            await AppUi.Until(() => services.Services.Single(s => s.Item.Type.ServiceTypeId == "LAW").Item.Suppliers.Any(s => s.Name == "Moore Law"));
            var own = services.Services.Single(s => s.Item.Type.ServiceTypeId == "LAW").Item.Suppliers.Single();
            Assert.Equal(("Halifax", "NS", "CAN"), (own.City, own.Province, own.Country));

            // The same company again for another service: the list of existing suppliers offers it.
            services.Services.Single(s => s.Item.Type.ServiceTypeId == "INS").AddSupplierCommand.Execute();
            select = await AppUi.Shown<SelectSupplierViewModel, SelectSupplierFragment>(select);
            select.AddSupplierCommand.Execute();
            await NewSupplier(await AppUi.Shown<CreateSupplierViewModel, CreateSupplierFragment>(create), "MOORE LAW");
            var existing = await AppUi.Shown<SupplierListViewModel, SupplierListFragment>();
            await AppUi.Until(() => existing.Suppliers != null);
            await existing.Suppliers.Single().SelectSupplierCommand.ExecuteAsync();
            services.Services.Single(s => s.Item.Type.ServiceTypeId == "INS").ViewSuppliersCommand.Execute();
            var selected = await AppUi.Shown<SelectedSuppliersListViewModel, SelectedListSupplierFragment>();
            await AppUi.Until(() => selected.Suppliers?.Count == 1);
            Assert.Equal("Home inspector", selected.Title);

            // Unselected again once confirmed.
            selected.Suppliers.Single().RemoveSupplierCommand.Execute(null);
            ((AlertDialog)AndroidHost.Dialogs.Last()).GetButton((int)DialogButtonType.Positive).PerformClick();
            await AppUi.Until(() => AppSession.Screen<SelectedSuppliersListViewModel>() == null);
            var types = await Mvx.IoCProvider.Resolve<ISupplierService>().GetServiceTypes(1001);
            Assert.Empty(types.Single(t => t.Type.ServiceTypeId == "INS" && t.Location == SupplierLocation.Destination).Suppliers);
        }

        private static async Task NewSupplier(CreateSupplierViewModel create, string company)
        {
            (create.FirstName, create.LastName, create.CompanyName) = ("Ann", "Moore", company);
            (create.Phone, create.Email, create.Address) = ("902-555-0199", "ann@moore.example", "1 Spring Garden Rd");
            create.SetPostalCodeCommand.Execute();
            await AppUi.Until(() => AppSession.Screen<DialogValueViewModel<string>>() != null);
            AppSession.Screen<DialogValueViewModel<string>>().Value = "B3H 4R2";
            ((AlertDialog)AndroidHost.Dialogs.Last()).GetButton((int)DialogButtonType.Positive).PerformClick();
            await AppUi.Until(() => create.City == "Halifax");
            AppUi.Tap(Resource.Id.action_save_supplier);
        }

        /// <summary>
        /// The service-area search of the supplier selection: the text as typed against the
        /// lower-cased city, province and area (so a capital finds nothing), quotes kept literal.
        /// </summary>
        [Theory]
        [InlineData("hal", "Halifax - Dartmouth")]
        [InlineData("ns", "Halifax - Dartmouth,Truro - Colchester")]
        [InlineData("colchester", "Truro - Colchester")]
        [InlineData("Halifax", "")]
        [InlineData("o'neil", "")]
        public async Task ServiceAreaSearchMatchesCityProvinceOrAreaAsTyped(string text, string areas)
        {
            await AppSession.SignIn();
            var search = AppUi.Make<SearchAreaViewModel>();
            search.Prepare(null);
            await search.Filter(text);
            Assert.Equal(areas, string.Join(",", search.ServiceAreas.Select(a => a.Area)));
        }

        [Fact]
        public async Task DestinationListsPlacesByCategoryWithTheirDetailsAndTheDisclaimer()
        {
            await AppSession.SignIn();
            var destination = await AppUi.Open<DestinationViewModel, DestinationFragment>(MenuType.Destination);
            var lists = new PlacesByCategoryViewModel[] { destination.RestaurantList, destination.SchoolList, destination.StoreList, destination.HospitalList };
            await AppUi.Until(() => lists.All(l => l.Places?.Count > 0) && destination.CurrentMoveGeometry != null);
            Assert.Equal("Bluenose Grill,Lighthouse Pub,Lobster Pot Kitchen,Pier 21 Café", string.Join(",", destination.RestaurantList.Places.Select(p => p.Name)));
            Assert.Equal("Halifax Harbour Hospital", destination.HospitalList.Places.Single().Name);
            var tabs = AppUi.Views<TabLayout>(AppSession.Fragments.OfType<DestinationFragment>().Last().View).Single();
            tabs.GetTabAt(2).Select();
            Assert.Same(destination.StoreList, AppSession.Fragments.OfType<StoreListFragment>().Last().ViewModel);

            destination.SelectItemCommand.Execute(destination.Items.Single(i => i.Image == "school"));
            Assert.Same(destination.SchoolList, destination.CurrentCategoryPlaces);
            var school = destination.SchoolList.Places.First(p => p.Name == "Citadel Hill Elementary");
            destination.SchoolList.ItemClickCommand.Execute(school);
            await AppUi.Until(() => destination.SelectedPlaceDetails?.PlaceId == school.Place_Id);
            Assert.Equal("Citadel Hill Elementary", destination.SelectedPlaceDetails.Name);
            Assert.Contains("Halifax, NS", destination.SelectedPlaceDetails.Address);

            tabs.GetTabAt(4).Select();
            var disclaimer = (DisclaimerViewModel)AppSession.Fragments.OfType<DisclaimerFragment>().Last().ViewModel;
            Assert.Equal("DESTINATION_GOOGLEMAPDISCLAIMER", disclaimer.Disclaimer);
        }
    }
}
