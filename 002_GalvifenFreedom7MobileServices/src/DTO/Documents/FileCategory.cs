/*
 * File category with a string id and display name.
 */
namespace Galvifen.Freedom7.Mobile.Services.DTO.Documents
{
    public class FileCategory
    {
        public string FileCategoryId { get; set; }
        public string Name { get; set; }
    }
}
