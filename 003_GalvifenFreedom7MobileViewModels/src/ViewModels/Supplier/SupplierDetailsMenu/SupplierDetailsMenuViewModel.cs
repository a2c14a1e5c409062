/*
 * Shows a supplier's detail menu as a fixed list of rows built from the supplier model handed to
 * Prepare. MvvmCross calls Prepare before Initialize, and Initialize reads SupplierDto to build a
 * title row followed by read-only rows for company, phone, email, web site and address, each
 * tagged with an image key. The title row carries the dismiss and remove commands. Removal asks
 * for confirmation, closes this view and then asks the supplier service to unassign and delete the
 * supplier for the current move.
 */
using System;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Suppliers;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross;
using MvvmCross.Commands;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Supplier.SupplierDetailsMenu
{
    public class SupplierDetailsMenuViewModel : BaseViewModel<SupplierModel>
    {
        /// <summary>
        /// One row of the menu; ItemType tells the view how to render it, and Command and
        /// RemoveCommand are set only on the title row.
        /// </summary>
        public class Item : BaseViewModel
        {
            public string Text { get; set; }

            public string Image { get; set; }

            public ItemType ItemType { get; set; }

            public IMvxCommand Command { get; set; }

            public IMvxCommand RemoveCommand { get; set; }
        }

        private Item[] _items;
        private SupplierModel _dto;
        private IMvxCommand _removeSupplierCommand;

        public SupplierDetailsMenuViewModel.Item[] Items { get => _items; set { _items = value; RaisePropertyChanged(() => Items); } }
        public SupplierModel SupplierDto { get => _dto; set { _dto = value; RaisePropertyChanged(() => SupplierDto); } }

        public override void Prepare(SupplierModel dto)
        {
            this.SupplierDto = dto;
        }

        /// <summary>
        /// Resolved from the IoC container on every access rather than stored.
        /// </summary>
        public ISupplierService SupplierService => Mvx.IoCProvider.Resolve<ISupplierService>();

        public SupplierDetailsMenuViewModel() : base()
        {
        }

        /// <summary>
        /// Created once and cached in the backing field. When the user answers yes, the view is
        /// closed first and then the service is called with the current move's id and the
        /// supplier's id and location; answering no does nothing.
        /// </summary>
        public IMvxCommand RemoveSupplierCommand => _removeSupplierCommand ?? (_removeSupplierCommand = new MvxAsyncCommand(async () =>
                                                                     {
                                                                         if (
                                                                             await
                                                                                 Mvx.IoCProvider.Resolve<IDialogService>().ShowConfirmationDialogAsync(
                                                                                     null, string.Format(TextSource.GetText(
                                                                                        "SUPPLIER_REMOVE_CONFIRMATION")),
                                                                                     TextSource.GetText(
                                                                                        "COMMON_YES"), TextSource.GetText(
                                                                                         "COMMON_NO")))
                                                                         {
                                                                             await Navigator.Close(this);
                                                                             await SupplierService.UnassignAndDeleteNPSupplier(AppSettings.CurrentMove.MoveId, SupplierDto.Id, SupplierDto.Location);
                                                                         }
                                                                     }));

        public override async Task Initialize()
        {
            this.Items = new Item[]
                 {
                    new Item()
                        {
                            // Title text is the representative's first and last name joined by a
                            // space. DismissCommand and RemoveSupplierCommand are created lazily,
                            // so referring to them here works whatever their declaration order.
                            Text = SupplierDto.RepresentativeFirstName + " " + SupplierDto.RepresentativeLastName,
                            ItemType = ItemType.Title,
                            Command = DismissCommand,
                            RemoveCommand = RemoveSupplierCommand             
                        },
                    new Item() { Text = SupplierDto.CompanyName, ItemType = ItemType.Read, Image = "name_company"},
                    new Item() { Text = SupplierDto.Phone, ItemType = ItemType.Read , Image = "phone"},
                    new Item() { Text = SupplierDto.Email, ItemType = ItemType.Read , Image = "correspondence"},
                    new Item() { Text = SupplierDto.WebSiteUrl, ItemType = ItemType.Read, Image = "site"},
                    new Item() { Text = SupplierDto.Address, ItemType = ItemType.Read , Image = "address"}

                 };
            await CompletedTask;
        }

        private IMvxCommand _dismissCommand;
        /// <summary>
        /// Cached like RemoveSupplierCommand; closing this view model is its only action.
        /// </summary>
        public IMvxCommand DismissCommand => _dismissCommand ?? (_dismissCommand = new MvxAsyncCommand(() =>
        {
            return Navigator.Close(this);
        }));
    }
}
