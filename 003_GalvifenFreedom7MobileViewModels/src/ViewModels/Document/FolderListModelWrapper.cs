/*
 * Adapts a FolderListModel for the selectable folder list. Title and Name both come from the
 * folder's name, while FolderId identifies the folder in uploads and lookups.
 */
using Galvifen.Freedom7.Mobile.Services.DTO.Documents;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Document
{
    public class FolderListModelWrapper: SelectableItemModel
    {
        FolderListModel _dto;

        public override string Title => _dto.Name;
        public int FolderId => _dto.FolderId;
        public string Name => _dto.Name;

        public FolderListModelWrapper(FolderListModel dto)
        {
            _dto = dto;
        }
    }
}
