/*
 * A country row that opens the countries screen with the current country id and then selects the
 * item whose id the screen returns. It is always built as not preview.
 */
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Countries;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross;
using MvvmCross.Navigation;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.PRA
{
    public class PraCountryItem : ValidatedItemModel
    {
        public string Question { get; }
        public SelectableListModel<DictionaryItemStringModel> Dicts { get; }

        public PraCountryItem(IValidatorOwner validatorOwner, string key, string question, 
            SelectableListModel<DictionaryItemStringModel> dicts) : base(validatorOwner, key, false)
        {
            Question = question;
            Dicts = dicts;
        }

        public async Task SelectCountry()
        {
            // Without a list there is nothing to select into, so no navigation happens.
            if (Dicts == null)
                return;

            IMvxNavigationService navService = Mvx.IoCProvider.Resolve<IMvxNavigationService>();
            string oldId = Dicts.Selected?.Id;
            string newId = await navService.Navigate<CountriesViewModel, string, string>(oldId);
            // If no item has the returned id, FirstOrDefault gives null and the selection is
            // cleared.
            Dicts.Selected = Dicts.FirstOrDefault(d => d.Id == newId);
        }
    }

}
