using System;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.ViewModels.Utility
{
    /// <summary>
    /// The host of the claim flow pages: its navigation bar, the save on close and closing the
    /// flow.
    /// </summary>
    public interface IClaimFlowController
    {
        event EventHandler SaveBeforeClose;

        bool IsSaveRequired { get; set; }

        bool ShowNavigation { get; set; }

        void ClearSaveBeforeClose();

        Task Close();
    }
}
