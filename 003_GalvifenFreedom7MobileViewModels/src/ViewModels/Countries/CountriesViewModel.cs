/*
 * Country picker page. Prepare stores the caller's country id before Initialize loads the
 * "countries" dictionary. DoRequest then selects the row whose Id matches that id. Closing returns
 * a result through the navigator: the picked row's Id, or the original id on cancel.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;

using MvvmCross.Commands;

// Countries list page
namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Countries
{
    public class CountriesViewModel : BaseViewModel<string, string>
    {
        private string _initCountryId;
        private IDictionaryService _dictServ;

        private List<DictionaryItemStringModel> _countries;
        private IMvxCommand<DictionaryItemStringModel> _selectCountryCommand;
        private IMvxCommand _cancelCommand;

        public string Title => TextSource.GetText("PRA_COUNTRY");

        public List<DictionaryItemStringModel> Countries
        {
            get => _countries;
            set => SetProperty(ref _countries, value);
        }

        /// <summary>
        /// -1 means no row is selected, and it stays -1 when the initial id is not in the list.
        /// </summary>
        private int _selectedCountryIndex = -1;
        public int SelectedCountryIndex
        {
            get => _selectedCountryIndex;
            set => SetProperty(ref _selectedCountryIndex, value);
        }

        /// <summary>
        /// Created lazily once and cached; the Task from DoClose is not awaited here.
        /// </summary>
        public IMvxCommand<DictionaryItemStringModel> SelectCountryCommand => _selectCountryCommand ?? (_selectCountryCommand = new MvxCommand<DictionaryItemStringModel>(s => { DoClose(s.Id); }));

        /// <summary>
        /// Cancel hands back exactly the id passed to Prepare, so the caller's value is unchanged.
        /// </summary>
        public IMvxCommand CancelCommand => _cancelCommand ?? (_cancelCommand = new MvxAsyncCommand(() => DoClose(_initCountryId)));

        public CountriesViewModel(IDictionaryService dictServ)
        {
            _dictServ = dictServ;
        }

        public override void Prepare(string initCountryId)
        {
            _initCountryId = initCountryId;
        }

        public override async Task Initialize()
        {
            await LaunchServAction(DoRequest);
        }

        private async Task DoRequest()
        {
            var dictionaryItems = await _dictServ.Get("countries");

            Countries = dictionaryItems.Select(d => new DictionaryItemStringModel(d)).ToList();
            // Pairs each country with its position and takes the first exact Id match. Example:
            // ids ["CA", "US"] with initial "US" gives 1, while a null or unknown initial id gives
            // -1.
            SelectedCountryIndex = Countries.Select((Country, Index) => new { Id = Country.Id, Index = Index }).FirstOrDefault(c => c.Id == _initCountryId)?.Index ?? -1;
        }

        private Task DoClose(string returnedId)
        {
            return BaseViewModel.Navigator.Close(this, returnedId);
        }
    }
}
