/*
 * Drives the Android app through its screens for the move's suppliers and the destination's
 * places, acting and asserting on rendered views as well as on view models. The UI facts run
 * inside Sections.OnUiThread, sign in first, and wait with AppUi.Shown or AppUi.Until before each
 * tap, because screens and lists load asynchronously and a tap on a view not yet rendered would
 * miss. The supplier flow is one ordered script: later steps reuse the services list, the
 * selection screen and the supplier created earlier. Service, NewSupplier and Places are shared
 * helpers: a row predicate, a create-screen filler and a reader for a category tab's rows.
 */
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
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Supplier.SelectedSuppliers;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Supplier.SupplierDetailsMenu;
using Xunit;

namespace Freedom7.Tests
{
    /// <summary>
    /// Jobs 16 and 17: the move's suppliers, and the destination's places.
    /// </summary>
    public class JobsSuppliersDestinationTests
    {
        /// <summary>
        /// One long script with no cleanup step between parts: the supplier created here is offered
        /// again for the second service, so the parts must stay in this order.
        /// </summary>
        [Fact]
        public void SuppliersAreSearchedByAreaCreatedAndSelectedForTheMovesServices() => Sections.OnUiThread(async () =>
        {
            await AppSession.SignIn();
            // Opened through the menu; the wait below keeps the row tap from running against a
            // list that is still null.
            var main = await AppUi.Open<SupplierMainViewModel, SupplierMainFragment>(MenuType.Suppliers);
            await AppUi.Until(() => main.Suppliers != null);
            // Only the destination-location supplier item is tapped, which leads to that
            // location's services.
            AppSession.TapRow(nameof(main.Suppliers), s => ((SupplierItemViewModel)s).Location == SupplierLocation.Destination);
            var services = await AppUi.Shown<SupplierServicesViewModel, SupplierServicesFragment>();
            // A non-empty list is needed before tapping into a service row; `?.` keeps the check
            // false while Services is still null.
            await AppUi.Until(() => services.Services?.Count > 0);
            // TapIn runs the add command inside the LAW service's row rather than tapping the row
            // itself, which opens the selection screen and not the selected-suppliers list.
            await AppUi.TapIn(nameof(services.Services), Service("LAW"), nameof(SupplierServiceItemWrapper.AddSupplierCommand));
            // Kept in a variable because later steps read its lists by name and it is replaced for
            // the second service.
            var select = await AppUi.Shown<SelectSupplierViewModel, SelectSupplierFragment>();

            // The search area: the move's area by default, another one chosen from the search.
            AppSession.Tap(nameof(select.SearchAreaCommand));
            var area = await AppUi.Shown<SearchAreaViewModel, SearchAreaFragment>();
            // Settled waits for the list to stop changing before counting, so the unfiltered list
            // is seen with more than one area.
            Assert.True((await AppUi.Settled(() => area.ServiceAreas)).Count > 1);
            // Typed in lower case: the theory below shows the search matches as typed against
            // lower-cased fields, so a capital would find nothing.
            AppUi.Search(Resource.Id.search_view, "ottawa", false);
            // Waits for both the view model and the rendered adapter to drop to a single area,
            // since the rows can trail the collection.
            await AppUi.Until(() => area.ServiceAreas?.Count == 1 && AppSession.Rows(AppSession.Bound(nameof(area.ServiceAreas), "ItemsSource")).Length == 1);
            // The predicate accepts any row, which is safe only because exactly one row is left.
            AppSession.TapRow(nameof(area.ServiceAreas), a => true);
            // Choosing an area returns to the selection screen, where the network suppliers of
            // that area appear.
            await AppUi.Shown<SelectSupplierViewModel, SelectSupplierFragment>();
            // A network supplier from the chosen area is expected in the participated list.
            await AppUi.Until(() => AppUi.Shows(nameof(select.ParticipatedSuppliers), s => (s as SelectSupplierItemWrapper)?.Item.Name == "Rideau Notaries"));
            // The network suppliers' first group must open expanded, so its rows are visible
            // without a tap.
            Assert.True(AppSession.ViewById<Android.Widget.ExpandableListView>(Resource.Id.ilSupplierParticipatesIn).IsGroupExpanded(0));
            // Runs the details command inside the supplier's row.
            await AppUi.TapIn(nameof(select.ParticipatedSuppliers), s => (s as SelectSupplierItemWrapper)?.Item.Name == "Rideau Notaries", nameof(SelectSupplierItemWrapper.ShowSupplierDetailsCommand));
            await AppUi.Shown<SupplierDetailsViewModel, SupplierDetailsFragment>();
            // The activity title is the service type's display name, not the supplier's name.
            Assert.Equal("Lawyer or notary", AndroidHost.CurrentActivity.Title);
            AppSession.Tap(nameof(SupplierDetailsViewModel.ShowMenuCommand));
            await AppUi.Shown<SupplierDetailsMenuViewModel, SupplierDetailsMenuFragment>();
            // The details menu lists the supplier by name as the first text of a row.
            Assert.Contains("Rideau Notaries", AppSession.Rows(AppSession.Bound(nameof(SupplierDetailsMenuViewModel.Items), "ItemsSource")).Select(r => AppUi.Texts(r)[0]));
            // Each back press is awaited until its screen is gone, so the next tap lands on the
            // selection screen and not on a closing one.
            AndroidHost.PressBack();
            await AppUi.Until(() => AppSession.Screen<SupplierDetailsMenuViewModel>() == null);
            AndroidHost.PressBack();
            await AppUi.Until(() => AppSession.Screen<SupplierDetailsViewModel>() == null);

            // The member's own supplier: the code's messages first, then created with the postal
            // code's city and selected.
            await AppUi.TapIn(nameof(select.MySuppliers), g => (g as SelectSupplierGroup)?.IsAddButton == true, nameof(SelectSupplierGroup.Command));
            // Kept because the second creation reuses this same view model when the screen is
            // shown again.
            var create = await AppUi.Shown<CreateSupplierViewModel, CreateSupplierFragment>();
            // Saving the empty form must not leave the screen; the error is the resx key set on
            // the company field's bound TextView.
            AppSession.Tap(Resource.Id.action_save_supplier);
            Assert.Equal("SUPPLIER_COMPANYNAMEREQUIRED", ((Android.Widget.TextView)AppSession.Bound(nameof(create.CompanyName), "Text")).Error);
            // Fills and saves the form; on success the app returns to the selection screen with
            // the new supplier already selected.
            await NewSupplier("Moore Law");
            await AppUi.Shown<SelectSupplierViewModel, SelectSupplierFragment>();
            // The view model's selection flag is checked first and then the rendered row's single
            // CheckBox, so both model and view agree.
            await AppUi.Until(() => AppUi.Shows(nameof(select.MySuppliers), s => (s as SelectSupplierItemWrapper)?.IsSelected == true));
            Assert.True((await AppSession.Row(nameof(select.MySuppliers), s => (s as SelectSupplierItemWrapper)?.IsSelected == true)).FindAll().OfType<Android.Widget.CheckBox>().Single().Checked);
            // Saving the selection closes the screen and attaches the supplier to the LAW service.
            AppSession.Tap(Resource.Id.action_save_supplier);
            // Both conditions are needed: the screen can close before the services list is
            // refreshed.
            await AppUi.Until(() => AppSession.Screen<SelectSupplierViewModel>() == null && services.Services.Single(s => s.Item.Type.ServiceTypeId == "LAW").Item.Suppliers.Any());
            // The row's first text joins the service name with the count and the selected-count
            // key.
            Assert.Equal("Lawyer or notary - 1 SUPPLIER_SELECTED", AppUi.Texts(await AppSession.Row(nameof(services.Services), Service("LAW")))[0]);
            var own = services.Services.Single(s => s.Item.Type.ServiceTypeId == "LAW").Item.Suppliers.Single();
            // City, province and country were never typed; they come from the postal code entered
            // in NewSupplier's dialog.
            Assert.Equal(("Moore Law", "Halifax", "NS", "CAN"), (own.Name, own.City, own.Province, own.Country));

            // The same company again for another service: the list of existing suppliers offers it.
            await AppUi.TapIn(nameof(services.Services), Service("INS"), nameof(SupplierServiceItemWrapper.AddSupplierCommand));
            // The returned view model replaces the earlier one, so later lambdas read the
            // selection screen opened for INS.
            select = await AppUi.Shown<SelectSupplierViewModel, SelectSupplierFragment>(select);
            await AppUi.Until(() => select.MySuppliers != null);
            await AppUi.TapIn(nameof(select.MySuppliers), g => (g as SelectSupplierGroup)?.IsAddButton == true, nameof(SelectSupplierGroup.Command));
            await AppUi.Shown<CreateSupplierViewModel, CreateSupplierFragment>(create);
            // The same company name in upper case: the app matches it to the supplier created
            // above and shows the existing-suppliers list instead of creating a second one.
            await NewSupplier("MOORE LAW");
            var existing = await AppUi.Shown<SupplierListViewModel, SupplierListFragment>();
            // Exactly one rendered row: the earlier supplier is offered once, despite the change
            // of case.
            await AppUi.Until(() => existing.Suppliers != null && AppSession.Rows(AppSession.Bound(nameof(existing.Suppliers), "ItemsSource")).Length == 1);
            await AppUi.TapIn(nameof(existing.Suppliers), s => true, nameof(SupplierListItemWrapper.SelectSupplierCommand));
            // Choosing it closes the list and returns to the INS selection screen.
            await AppUi.Until(() => AppSession.Screen<SupplierListViewModel>() == null);
            // A supplier of the network as well for the same service.
            await AppUi.TapIn(nameof(select.ParticipatedSuppliers), s => (s as SelectSupplierItemWrapper)?.Item.Name == "Bluenose Home Inspections", nameof(SelectSupplierItemWrapper.SelectSupplierCommand));
            // Two suppliers are now selected for INS, the member's own and a network one.
            AppSession.Tap(Resource.Id.action_save_supplier);
            await AppUi.Until(() => AppSession.Screen<SelectSupplierViewModel>() == null);
            // Tapping the row itself, not its add button, opens the list of suppliers already
            // selected for the service.
            AppSession.TapRow(nameof(services.Services), Service("INS"));
            var selected = await AppUi.Shown<SelectedSuppliersListViewModel, SelectedListSupplierFragment>();
            // Two rows are expected, one for each supplier saved for INS above.
            await AppUi.Until(() => AppSession.Rows(AppSession.Bound(nameof(selected.Suppliers), "ItemsSource")).Length == 2);
            // The list's title is the service type's name.
            Assert.Equal("Home inspector", ((Android.Widget.TextView)AppSession.Bound(nameof(selected.Title))).Text);
            // The second row's bound Name is the contact name typed in NewSupplier, not the
            // company name.
            Assert.Equal("Ann Moore", AppSession.Shown("Name", AppSession.Rows(AppSession.Bound(nameof(selected.Suppliers), "ItemsSource"))[1]));

            // Unselected again once confirmed: the service stays done while another supplier is
            // kept for it, and is to be done again once its last one goes.
            foreach (var (name, left) in new[] { ("Ann Moore", 1), ("Ian MacLeod", 0) })
            {
                // After the first removal the list closes, so the second pass reopens it from the
                // services row.
                if (AppSession.Screen<SelectedSuppliersListViewModel>() == null)
                {
                    AppSession.TapRow(nameof(services.Services), Service("INS"));
                    selected = await AppUi.Shown<SelectedSuppliersListViewModel, SelectedListSupplierFragment>(selected);
                }
                // The remove command asks for confirmation; the next line confirms with the
                // dialog's positive button.
                await AppUi.TapIn(nameof(selected.Suppliers), s => (s as SelectedSupplierWrapper)?.Name == name, nameof(SelectedSupplierWrapper.RemoveSupplierCommand));
                ((AlertDialog)AndroidHost.Dialogs.Last()).GetButton((int)DialogButtonType.Positive).PerformClick();
                // A confirmed removal closes the list screen.
                await AppUi.Until(() => AppSession.Screen<SelectedSuppliersListViewModel>() == null);
                // Reads the service types of move 1001 from the service itself rather than from
                // the screen, picking INS at the destination.
                var ins = (await Mvx.IoCProvider.Resolve<ISupplierService>().GetServiceTypes(1001)).Single(t => t.Type.ServiceTypeId == "INS" && t.Location == SupplierLocation.Destination);
                // Traced: after the first removal one supplier is left, so (1, true) and the
                // service stays done; after the second, (0, false).
                Assert.Equal((left, left > 0), (ins.Suppliers.Count, ins.IsDone));
            }
        });

        /// <summary>The service of that type in the services list.</summary>
        private static System.Func<object, bool> Service(string type) => s => (s as SupplierServiceItemWrapper)?.Item.Type.ServiceTypeId == type;

        /// <summary>Fills in the create screen, the postal code through its dialog, and saves.</summary>
        private static async Task NewSupplier(string company)
        {
            // City and province are not in this list; they must come from the postal code.
            var fields = new[] { ("FirstName", "Ann"), ("LastName", "Moore"), ("CompanyName", company), ("Phone", "902-555-0199"), ("Email", "ann@moore.example"), ("Address", "1 Spring Garden Rd") };
            // Each pair is typed into the view bound to that view-model member.
            foreach (var (field, text) in fields)
            {
                AppSession.Type(field, text);
            }
            // The postal code has no field of its own; its command opens a dialog, awaited through
            // its view model below.
            AppSession.Tap(nameof(CreateSupplierViewModel.SetPostalCodeCommand));
            // The dialog's view model must exist before its EditText and buttons are used.
            await AppUi.Until(() => AppSession.Screen<DialogValueViewModel<string>>() != null);
            ((AlertDialog)AndroidHost.Dialogs.Last()).ContentView.FindAll().OfType<Android.Widget.EditText>().Single().Text = "B3H 4R2";
            ((AlertDialog)AndroidHost.Dialogs.Last()).GetButton((int)DialogButtonType.Positive).PerformClick();
            // The city is filled in after the postal code is accepted, so this waits for it to
            // appear.
            await AppUi.Until(() => ((Android.Widget.TextView)AppSession.Bound(nameof(CreateSupplierViewModel.City), "Text")).Text == "Halifax");
            Assert.Equal("B3H 4R2", ((Android.Widget.TextView)AppSession.Bound(nameof(CreateSupplierViewModel.PostalCode), "Text")).Text);
            // Saving here leaves it to the caller to await whichever screen follows.
            AppSession.Tap(Resource.Id.action_save_supplier);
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
            // Signing in gives the view model's services a session to load areas from.
            await AppSession.SignIn();
            // Built directly, without navigation, so only Prepare and Filter run.
            var search = ViewModelHost.Make<SearchAreaViewModel>();
            search.Prepare(null);
            // Traced: "ns" matches both areas through their province; "colchester" matches one
            // through its area name.
            await search.Filter(text);
            // Area names are joined with commas in list order to compare against the expected
            // text.
            Assert.Equal(areas, string.Join(",", search.ServiceAreas.Select(a => a.Area)));
        }

        /// <summary>
        /// Tab positions are fixed in this test: 1 schools, 2 stores, 3 hospitals, 4 the
        /// disclaimer.
        /// </summary>
        [Fact]
        public void DestinationListsPlacesByCategoryWithTheirDetailsAndTheDisclaimer() => Sections.OnUiThread(async () =>
        {
            await AppSession.SignIn();
            var destination = await AppUi.Open<DestinationViewModel, DestinationFragment>(MenuType.Destination);
            // The four category view models shown on the tabs.
            var lists = new PlacesByCategoryViewModel[] { destination.RestaurantList, destination.SchoolList, destination.StoreList, destination.HospitalList };
            // Waits for all lists, the move's geometry and four rendered restaurant rows, so the
            // first assertion does not read a partly drawn tab.
            await AppUi.Until(() => lists.All(l => l.Places?.Count > 0) && destination.CurrentMoveGeometry != null && Places<RestaurantListFragment>().Length == 4);
            // Each row's first text is its name, compared in the order shown.
            Assert.Equal("Bluenose Grill,Lighthouse Pub,Lobster Pot Kitchen,Pier 21 Café", string.Join(",", Places<RestaurantListFragment>().Select(r => AppUi.Texts(r)[0])));
            var tabs = AppSession.ViewIn<DestinationFragment, TabLayout>();
            // Selecting a tab makes its fragment render the category's rows.
            tabs.GetTabAt(3).Select();
            Assert.Equal("Halifax Harbour Hospital", AppUi.Texts(Places<HospitalListFragment>().Single())[0]);
            tabs.GetTabAt(2).Select();
            // The stores tab is bound to the destination's StoreList instance itself, not to a
            // copy.
            Assert.Same(destination.StoreList, AppSession.Fragments.OfType<StoreListFragment>().Last().ViewModel);

            // A school tapped in its tab: the place's details in the sheet.
            tabs.GetTabAt(1).Select();
            // Row views are listed so a row's index can be passed to the AdapterView's click.
            var schools = Places<SchoolListFragment>().ToList();
            // The index doubles as position and id for the click below.
            var school = schools.FindIndex(r => AppUi.Texts(r)[0] == "Citadel Hill Elementary");
            ((Android.Widget.AdapterView)schools[school].Parent).PerformItemClick(schools[school], school, school);
            // A tap fills the details sheet; its name binding changes once the place is loaded.
            await AppUi.Until(() => ((Android.Widget.TextView)AppSession.Bound("SelectedPlaceDetails.Name")).Text == "Citadel Hill Elementary");
            // One row of the details shows the place's city and province.
            Assert.Contains(AppSession.Rows(AppSession.Bound(nameof(destination.SelectedPlaceItems), "ItemsSource")), r => AppUi.Texts(r)[0].Contains("Halifax, NS"));

            // The last tab shows the disclaimer key as its only text.
            tabs.GetTabAt(4).Select();
            Assert.Equal("DESTINATION_GOOGLEMAPDISCLAIMER", AppUi.Texts(AppSession.Fragments.OfType<DisclaimerFragment>().Last().View).Single());

            // A long press on a school opens the place on its own.
            schools = Places<SchoolListFragment>().ToList();
            // The rows are read again rather than reusing the earlier views; a handled long click
            // returns true.
            Assert.True(((Android.Widget.AdapterView)schools[school].Parent).PerformItemLongClick(schools[school], school, school));
            // The long press opens the place on its own screen instead of the sheet.
            await AppUi.Shown<DestinationSelectedPlaceViewModel, DestinationSelectedPlaceFragment>();
            Assert.Equal("Citadel Hill Elementary", ((Android.Widget.TextView)AppSession.Bound(nameof(DestinationSelectedPlaceViewModel.SelectedPlaceName))).Text);
        });

        /// <summary>The rows of the places list of a category's tab.</summary>
        private static Android.Views.View[] Places<TFragment>() where TFragment : AndroidX.Fragment.App.Fragment =>
            AppSession.Fragments.OfType<TFragment>().LastOrDefault()?.View is { } view ? AppSession.Rows(view.FindViewById(Resource.Id.tabListV)) : new Android.Views.View[0];
    }
}
