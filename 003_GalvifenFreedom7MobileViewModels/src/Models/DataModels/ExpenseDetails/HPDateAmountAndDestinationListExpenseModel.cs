/*
 * Keeps an expense's destination as a plain string and as a selectable list, and holds the two in
 * step. Setting Destination selects the list item whose Title matches. The callback handed to the
 * list in the constructor writes the item's Title back into Destination. ReplaceDestinationList
 * refills the list and then picks a selection.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;

namespace Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails
{
    public class HPDateAmountAndDestinationListExpenseModel : HPDateAndAmountExpenseModel
    {
        private string _destinationTitle;
        public string DestinationTitle
        {
            get => _destinationTitle;
            set => SetProperty(ref _destinationTitle, value);
        }

        private string _destination;
        public string Destination
        {
            get => _destination;
            set
            {
                SetProperty(ref _destination, value);
                // The match uses Title, the same value the selection callback writes back into
                // Destination.
                var matchingItem = DestinationList.FirstOrDefault(d => d.Title == value);
                if(matchingItem != null) DestinationList.Selected = matchingItem;
            }
        }

        private SelectableListModel<DictionaryItemStringModel> _destinationList;
        public SelectableListModel<DictionaryItemStringModel> DestinationList
        {
            get => _destinationList;
            private set
            {
                _destinationList = value;
                RaisePropertyChanged(() => DestinationList);
            }
        }

        public void ReplaceDestinationList(List<DictionaryItemStringModel> destinations, DictionaryItemStringModel selection = null)
        {
            DestinationList.Clear();
            destinations.ForEach(DestinationList.Add);

            // When a selection is passed, the item is matched by Id; otherwise it is matched by
            // the current Destination title.
            DestinationList.Selected = DestinationList.FirstOrDefault(d =>
                selection == null ? d.Title == Destination : d.Id == selection?.Id);

            var firstDestination = DestinationList?.FirstOrDefault();

            // If nothing matched, the first item is selected; for example, if Destination is "B"
            // and the new list is only "A" and "C", "A" is selected. An empty list leaves nothing
            // selected.
            if (DestinationList.Selected == null && firstDestination != null)
                DestinationList.Selected = firstDestination;
        }

        public HPDateAmountAndDestinationListExpenseModel()
        {
            // The list is created here because the Destination setter and ReplaceDestinationList
            // both read it without a null check.
            DestinationList = new SelectableListModel<DictionaryItemStringModel>(destination =>
            {
                Destination = destination?.Title;
            });
        }
    }
}
