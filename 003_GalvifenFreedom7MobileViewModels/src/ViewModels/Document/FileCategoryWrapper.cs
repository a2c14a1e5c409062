/*
 * Adapts a FileCategory for the selectable category list. Its Name is the shown title, and its ID
 * is what uploads send and count checks compare.
 */
using Galvifen.Freedom7.Mobile.Services.DTO.Documents;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Document
{
    public class FileCategoryWrapper : Utility.SelectableItemModel
    {
        FileCategory _dto;

        public override string Title => _dto.Name;
        public string FileCategoryId => _dto.FileCategoryId;
        public string Name => _dto.Name;

        public FileCategoryWrapper(FileCategory dto)
        {
            _dto = dto;
        }
    }
}
