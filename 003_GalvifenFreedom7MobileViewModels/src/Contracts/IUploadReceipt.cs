using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.DTO.Documents;

namespace Galvifen.Freedom7.Mobile.ViewModels.Contracts
{
    /// <summary>
    /// Uploads a file picked for an expense card and attaches it to that card.
    /// </summary>
    public interface IUploadReceipt
    {
        Task UploadReceipt(DocumentForUploadListModel item);
    }
}
