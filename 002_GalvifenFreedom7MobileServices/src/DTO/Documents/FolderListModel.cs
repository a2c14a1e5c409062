/*
 * Folder with an integer id and name.
 */
namespace Galvifen.Freedom7.Mobile.Services.DTO.Documents
{
    public class FolderListModel
    {
        public int FolderId { get; set; }
        public string Name { get; set; }
    }
}
