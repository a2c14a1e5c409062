using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.DTO.Documents;
using Galvifen.Freedom7.Mobile.Services.DTO.Finances.Receipts;

namespace Galvifen.Freedom7.Mobile.ViewModels.Contracts
{
    /// <summary>
    /// A page that attaches receipts or documents: the view offers the sources it shows and hands
    /// back what the user picked.
    /// </summary>
    public interface IDocumentPickerViewModel
    {
        event EventHandler AttachFormClicked;

        event EventHandler<string> ShowMessage;

        bool ShowDocumentsRepo { get; }

        bool ShowReceiptsRepo { get; }

        string[] AcceptedFileTypes();

        Task GoToDocuments();

        Task GoToMobileReceipts();

        Task UploadReceipt(DocumentForUploadListModel item);

        Task UploadFiles(string type, IEnumerable<ReceiptPageModel> pages);
    }
}
