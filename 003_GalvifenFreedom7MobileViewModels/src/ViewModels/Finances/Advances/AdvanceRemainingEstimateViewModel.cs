/*
 * Presents the remaining-estimate menu for advances. Initialize builds a fixed two-row list, one
 * row for the total estimate and one for relocation card history. Each row, like each of the two
 * direct view commands, opens AdvanceRemainingEstimateDetailViewModel with the matching
 * PropertyType as its parameter, and Back closes this screen.
 */
using System;
using System.Collections.Generic;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using System.Threading.Tasks;
using MvvmCross.Commands;
using Galvifen.Freedom7.Mobile.Services.Helpers;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Advances
{
    public class AdvanceRemainingEstimateViewModel : BaseViewModel
    {

        #region Initialize

        public string Title => TextSource.GetText("ADVANCES_REMAINESTIM");
        public string Footer => TextSource.GetText("ADVANCES_REMAINESTIMTOOLTIP");

        public string ViewTotalEstimateTitle => TextSource.GetText("ADVANCES_VIEWTOTALESTIMATE");
        public string ViewReloCardTitle => TextSource.GetText("ADVANCES_VIEWRELOCARD");

        /// <summary>
        /// Items is filled synchronously before the completed task is awaited, so it is set by the
        /// time initialization finishes.
        /// </summary>
        public override async Task Initialize()
        {
            CreateItems();
            await CompletedTask;
        }

        #endregion

        #region Action

        public IMvxCommand BackBtnClickCommand
        {
            get
            {
                return new MvxCommand(async () =>
                {
                    await Navigator.Close(this);
                });
            }
        }

        /// <summary>
        /// Passes the row's PType boxed as object, and the detail view model casts it to its own
        /// PropertyType by value.
        /// </summary>
        public IMvxCommand<Item> SelectCommandItem
        {
            get
            {
                return new MvxCommand<Item>(async item =>
                {
                    await Navigator.Navigate<AdvanceRemainingEstimateDetailViewModel, object>(item.PType);
                });
            }
        }

        public IMvxCommand ViewTotalEstimateCommand
        {
            get
            {
                return new MvxCommand(async () =>
                {
                    await Navigator.Navigate<AdvanceRemainingEstimateDetailViewModel, object>(PropertyType.TotalEstimate);
                });
            }
        }
        public IMvxCommand ViewReloCardCommand
        {
            get
            {
                return new MvxCommand(async () =>
                {
                    await Navigator.Navigate<AdvanceRemainingEstimateDetailViewModel, object>(PropertyType.ReloCard);
                });
            }
        }

        #endregion

        /// <summary>
        /// Has no change notification; CreateItems assigns it once during Initialize.
        /// </summary>
        public List<Item> Items { get; set; }

        private void CreateItems()
        {
            var collection = new List<Item>();

            collection.Add(new Item
            {
                Text = TextSource.GetText("ADVANCES_VIEWTOTALESTIMATE"),
                PType = PropertyType.TotalEstimate
            });

            collection.Add(new Item
            {
                Text = TextSource.GetText("ADVANCES_VIEWRELOCARD"),
                PType = PropertyType.ReloCard
            });

            Items = collection;
        }

        /// <summary>
        /// Member order must stay matched with the detail view model's enum of the same name,
        /// because values cross between the two by number.
        /// </summary>
        public enum PropertyType
        {
            TotalEstimate,
            ReloCard
        }

        public class Item
        {
            public string Text { get; set; }
            public PropertyType PType { get; set; }
        }
    }
}
