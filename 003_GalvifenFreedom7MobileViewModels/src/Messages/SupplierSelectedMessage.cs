using Galvifen.Freedom7.Mobile.Services.DTO.Suppliers;
using MvvmCross.Plugin.Messenger;

namespace Galvifen.Freedom7.Mobile.ViewModels.Messages
{
    /// <summary>
    /// Carries the supplier that was just created and chosen.
    /// </summary>
    public class SupplierSelectedMessage : MvxMessage
    {
        public SupplierSelectedMessage(object sender, SupplierModel supplier) : base(sender)
        {
            Supplier = supplier;
        }

        public SupplierModel Supplier { get; }
    }
}
