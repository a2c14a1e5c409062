/*
 * Carries how many files an upload created, counted from the documents sent.
 */
namespace Galvifen.Freedom7.Mobile.Services.DTO.Documents.Output
{
    public class UploadDocumentsOutput
    {
        public int CreatedFilesCount { get; set; }
    }
}
